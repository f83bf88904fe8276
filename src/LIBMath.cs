/*
 * Static numeric helpers covering several areas: lenient parsing of strings to numbers, rounding
 * to a digit count, angle normalization and conversion, 2-D geometry tests and segment clipping,
 * statistics over index ranges of arrays, quadratic and cubic roots, an LU linear solver,
 * least-squares polynomial fitting, parametric cubic splines, and moving averages. Many methods
 * catch exceptions and report failure through a bool result, a 0 or a -1 instead of throwing.
 * "Equal" and "zero" mean within the absolute tolerance MIN_HASU. The higher routines are built on
 * the lower ones: rounding and integer conversion rest on HasuSyori and Modf, clipping on
 * CheckRectangleArea, CalcIntersectionPoint and CheckLineOverlap, statistics on
 * CheckArrayParameter and CheckValidDataArray, and Gauss chains Lu and Solve.
 */
namespace nsLorsaVio
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;

  /// <summary>
  /// All fields are constants and the helpers are static, so no call depends on state left by an
  /// earlier call.
  /// </summary>
  public class LIBMath
  {
    public const double D_PAI = System.Math.PI;  // 定数 PAI
    public const double D_E   = System.Math.E;   // 定数 自然対数の底

    /// <summary>
    /// Decimal copies of π and e carry 28 decimal places for the decimal overloads, which the
    /// double constants above cannot represent.
    /// </summary>
    public const decimal DC_PAI = 3.1415926535897932384626433832M;     // 定数 PAI
    public const decimal DC_E   = 2.7182818284590452353602874714M;    // 定数 自然対数の底
    /// <summary>
    /// ln 2, used by both decimal exp routines to split x into k·ln2 plus a small remainder, so
    /// that e^x = 2^k · e^remainder.
    /// </summary>
    private const decimal dcLOG2 = 0.6931471805599453094172321215M;   // 定数 LOG2

    /// <summary>
    /// Absolute tolerance for CheckZero and CheckSame, independent of the operands' scale: 1e-11
    /// counts as zero, while 1e12 and 1e12 + 0.001 still compare unequal.
    /// </summary>
    public const double MIN_HASU                  = 0.0000000001;               // 0:存在しないもの

    // 端数処理の種類
    public enum EHASUSYORI
    {
      /// <summary>
      /// KIRISUTE has no case in HasuSyori's switch and relies only on the final truncation toward
      /// zero, so 2.349 at two places gives 2.34 and -2.349 gives -2.34.
      /// </summary>
      KIRISUTE      = 1,      // 切り捨て
      SHISHAGONYU   = 2,      // 四捨五入
      KIRIAGE       = 3            // 切り上げ
    };
    
    public enum EMATH_VALTYPE
    {
      VALTYPE_INVALID       = 0,
      VALTYPE_INTEGER       = 1,
      VALTYPE_DECIMAL_FIX   = 2,
      VALTYPE_DECIMAL_FLOAT = 3
    };

    /// <summary>
    /// One bit per side, so CheckRectangleArea can OR several together: a point beyond a corner
    /// gets two bits, such as LEFT | TOP = 5, and 0 means inside or on the border.
    /// </summary>
    public enum eRectangleSide
    {
      LEFT   = 1,
      RIGHT  = 2,
      TOP    = 4,
      BOTTOM = 8
    }

    // EXP用定数
    const int iN_exp = 22;

    public LIBMath() {}

    /// <summary>ジェネリック型での入れ替え</summary>
    public static void Swap<T>(ref T A, ref T B)
    {
      T tTmp;

      tTmp = A;
      A = B;
      B = tTmp;
    }

    /// <summary>
    /// 疑似三項演算を行う(T:int, uint, double, string, bool)
    /// </summary>
    /// <example>
    /// dTemp = SIIF( dValue &gt; 10 ? 30 : 40 );
    /// </example>
    /// <param name="blValue">true:or false:and</param>
    /// <param name="tTrue">trueの時の値</param>
    /// <param name="tFalse">falseの時の値</param>
    /// <returns>tTrue or tFalse</returns>
    public static T CSIIF<T>(bool blValue, T tTrue, T tFalse)
    {
      T tResult;
        
      try
      {
        // Unlike the ?: operator, both value arguments are evaluated by the caller before the
        // call, so an expression in the unused argument still runs and can still throw at the call
        // site.
        if (blValue)
        { tResult = tTrue; }
        else
        { tResult = tFalse; }
      }
      catch
      { tResult = tFalse; }

      return tResult;
    }

    /// <summary>
    /// 疑似三項演算を行う(T:int, uint, double, string, bool)
    /// </summary>
    public static T CSIIF<T>(bool blValue, T tTrue, T tFalse, ref bool blResult)
    {
      T tResult;
        
      try
      {
        if (blValue)
        { tResult = tTrue; }
        else
        { tResult = tFalse; }
      }
      catch
      { tResult = tFalse; }
        
      // blResult just echoes the condition, so a caller can get the chosen value and the test
      // outcome from one call.
      blResult = blValue;
        
      return tResult;
    }

    /// <summary>
    /// NumberStyles.Float in the current culture accepts surrounding white space, a leading sign, a
    /// decimal point and an exponent, but no thousands separators, so "1.5e3" gives 1500. Null,
    /// empty or unparseable input, or any exception, returns false and sets dDestData to 0.
    /// </summary>
    public static bool CheckNumber(string szSrcData, ref double dDestData)
    {
      bool blResult = false;
      NumberStyles nsCheckStyle = NumberStyles.AllowDecimalPoint;
      double dResult = 0;

      try
      {
        if (szSrcData !=  null)
        {
          if (szSrcData.Length > 0)
          {
            nsCheckStyle = NumberStyles.Float;
            blResult = double.TryParse( szSrcData, nsCheckStyle, CultureInfo.CurrentCulture, out dResult );
            if ( blResult )
            {
              dDestData = dResult;
            }
            else
            {
              blResult = false;
              dDestData = 0;
            }
          }
          else
          {
            blResult = false;
            dDestData = 0;
          }
        }
        else
        {
          blResult = false;
          dDestData = 0;
        }
      }
      catch
      {
        blResult = false;
        dDestData = 0;
      }

      return blResult;
    }

    /// <summary>
    /// Tries an integer-only parse first (leading sign only), then retries with Float so that forms
    /// like "2.5" or "1e2" are accepted. Either way the value goes through ToInt32, which rounds
    /// half away from zero: "2.5" gives 3 and "-2.5" gives -3. A parsed value outside the int range
    /// still returns true but yields 0 from ToInt32.
    /// </summary>
    public static bool CheckNumber(string szSrcData, ref int iDestData)
    {
      bool blResult = false;
      NumberStyles nsCheckStyle = NumberStyles.None;
      double dResult = 0;

      try
      {
        if (szSrcData !=  null)
        {
          if (szSrcData.Length > 0)
          {
            nsCheckStyle = NumberStyles.AllowLeadingSign;
            blResult = double.TryParse( szSrcData, nsCheckStyle, CultureInfo.CurrentCulture, out dResult );
            if ( blResult )
            {
              iDestData = ToInt32( dResult );
            }
            else
            {
              nsCheckStyle = NumberStyles.Float;
              blResult = double.TryParse( szSrcData, nsCheckStyle, CultureInfo.CurrentCulture, out dResult );
              if (blResult)
              {
                iDestData = ToInt32( dResult );
              }
              else
              {
                blResult = false;
                iDestData = 0;
              }
            }
          }
          else
          {
            blResult = false;
            iDestData = 0;
          }
        }
        else
        {
          blResult = false;
          iDestData = 0;
        }
      }
      catch
      {
        blResult = false;
        iDestData = 0;
      }

      return blResult;
    }

    /// <summary>
    /// Same two-stage parse as the int overload, but any negative parsed value is rejected with
    /// false and 0. Accepted values are rounded by ToUInt32, so "4.5" gives 5.
    /// </summary>
    public static bool CheckNumber(string szSrcData, ref uint uiDestData)
    {
      bool blResult = false;
      NumberStyles nsCheckStyle = NumberStyles.None;
      double dResult = 0;

      try
      {
        if (szSrcData !=  null)
        {
          if (szSrcData.Length > 0)
          {
            nsCheckStyle = NumberStyles.AllowLeadingSign;
            blResult = double.TryParse( szSrcData, nsCheckStyle, CultureInfo.CurrentCulture, out dResult );
            if ( blResult )
            {
              // The sign is tested before rounding, so "-0.4" is rejected even though it would
              // round to 0.
              if (dResult < 0)
              {
                blResult = false;
                uiDestData = 0;
              }
              else
              { uiDestData = ToUInt32( dResult ); }
            }
            else
            {
              nsCheckStyle = NumberStyles.Float;
              blResult = double.TryParse( szSrcData, nsCheckStyle, CultureInfo.CurrentCulture, out dResult );
              if (blResult)
              {
                if (dResult < 0)
                {
                  blResult = false;
                  uiDestData = 0;
                }
                else
                { uiDestData = ToUInt32( dResult ); }
              }
              else
              {
                blResult = false;
                uiDestData = 0;
              }
            }
          }
          else
          {
            blResult = false;
            uiDestData = 0;
          }
        }
        else
        {
          blResult = false;
          uiDestData = 0;
        }
      }
      catch
      {
        blResult = false;
        uiDestData = 0;
      }

      return blResult;
    }

    /// <summary>
    /// NumberStyles.HexNumber accepts hex digits with optional surrounding white space, but no sign
    /// and no "0x" prefix: "ff" gives 255 and "0xff" fails. Values above uint.MaxValue also fail.
    /// </summary>
    public static bool CheckNumberHex(string szSrcData, ref uint uiDestData)
    {
      bool blResult = false;
      NumberStyles nsCheckStyle = NumberStyles.HexNumber;
      uint uiResult = 0;

      try
      {
        if (szSrcData !=  null)
        {
          if (szSrcData.Length > 0)
          {
            blResult = uint.TryParse(szSrcData, nsCheckStyle, CultureInfo.CurrentCulture, out uiResult );
            if ( blResult )
            { uiDestData = uiResult; }
            else
            {
              blResult = false;
              uiDestData = 0;
            }
          }
          else
          {
            blResult = false;
            uiDestData = 0;
          }
        }
        else
        {
          blResult = false;
          uiDestData = 0;
        }
      }
      catch
      {
        blResult = false;
        uiDestData = 0;
      }

      return blResult;
    }

    /// <summary>
    /// 数値の有効性チェック
    /// </summary>
    public static bool CheckValueValid(double dData, string szFormat)
    {
      bool blResult = true;

      double dTemp;
      int iLen = szFormat.Length;

      // Builds the smallest step the format can show by replacing its last character with "1":
      // "0.00" becomes 0.01 and "0" becomes 1. Any dData below that step, including zero and every
      // negative value, is reported as not valid. The format must be at least one character long,
      // and the rest of it must parse as a number in the current culture.
      dTemp = Convert.ToDouble( szFormat.Substring( 0, iLen - 1 ) + "1" );

      if (dData < dTemp)
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// Accepts only "true" or "false" in any letter case, lowered with the current culture.
    /// Anything else, including text with spaces around it, returns false and leaves blDestData
    /// unchanged. Null throws inside and is caught as false.
    /// </summary>
    public static bool CheckBoolean(string szSrcData, ref bool blDestData)
    {
      bool blResult = false;

      try
      {
        if (szSrcData.Length > 0)
        {
          if ((szSrcData.ToLower()) == "true")
          {
            blDestData = true;
            blResult = true;
          }
          else if ((szSrcData.ToLower()) == "false")
          {
            blDestData = false;
            blResult = true;
          }
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// Tests the difference against MIN_HASU, so 0.1 + 0.2 and 0.3 compare equal here although ==
    /// says they differ.
    /// </summary>
    public static bool CheckSame(double dData1, double dData2)
    {
      return CheckZero( dData2 - dData1 );
    }

    /// <summary>
    /// NaN is never zero here, because Abs(NaN) &lt; MIN_HASU is false.
    /// </summary>
    public static bool CheckZero(double dData)
    {
      bool blResult = false;

      if (System.Math.Abs( dData ) < MIN_HASU)
      { blResult = true; }

      return blResult;
    }

    /// <summary>
    ///指数計算用補助関数
    /// </summary>
    public static decimal dcexp(decimal dcX, int iK)
    {
      decimal dcA;

      // Computes dcX · 2^iK by binary exponentiation. dcA starts at 2 (0.5 for a negative iK) and
      // is squared each round, and it is multiplied into dcX whenever the low bit of iK is set.
      // For iK = 5 (binary 101), dcX is multiplied by 2 and then by 16, giving dcX · 32. Decimal
      // overflow from a large iK throws out of this method.
      if (iK >= 0)
      {
        dcA = 2;
      }
      else
      {
        dcA = 0.5M;
        iK = -iK;
      }

      while ( iK != 0 )
      {
        if ((iK & 1) != 0)
        { dcX *= dcA; }
        dcA *= dcA;
        iK >>= 1;
      }

      return dcX;
    }

    /// <summary>
    /// DnetのexpはInfinityをはくので自前
    /// </summary>
    public static decimal dcexp1(decimal dcX)
    {
      int iI, iJ, iS;
      decimal dcY, dcZ, dcH;

      if (dcX >= 0)
      {
        dcH = 0.5M;
      }
      else
      {
        dcH = -0.5M;
      }

      // Range reduction: iJ is x/ln2 rounded half away from zero, because ±0.5 is added before the
      // cast truncates, which leaves the remainder within about ±ln2/2. For x = 3: 3/0.6931 ≈
      // 4.33, so iJ = 4 and the remainder is ≈ 0.2274.
      iJ = (int) ((dcX / dcLOG2) + dcH);
      dcX -= iJ * dcLOG2;

      // The series runs on the absolute remainder so that every term is positive. A negative
      // remainder is handled at the end by taking the reciprocal, since e^-r = 1/e^r.
      if (dcX >= 0)
      {
        iS = 0;
      }
      else
      {
        iS = 1;
        dcX = -dcX;
      }
            
      dcY = 1 + dcX;
      iI = 2;
      dcZ = dcX;

      // Taylor series 1 + r + r²/2! + …, where each term is the previous one times r/i. The loop
      // stops once adding a term no longer changes the decimal sum.
      do
      {
        dcH = dcY;
        dcZ = dcZ * (dcX / iI);
        dcY = dcY + dcZ;
        ++iI;
      } while ( dcY != dcH );

      if (iS != 0/*数値を反転*/)
      { dcY = 1 / dcY; }

      // Scales back by 2^iJ: for x = 3, e^0.2274 ≈ 1.2553 times 16 gives ≈ 20.09.
      return dcexp( dcY, iJ );
    }

    /// <summary>
    ///   decimal型で具体的な計算で求めるEXP関数
    /// </summary>
    /// <param name="dcX">指数</param>
    /// <returns>
    ///   e^(dcX) の値
    /// </returns>
    public static decimal dcexp(decimal dcX)
    {
      decimal dcH;

      // 四捨五入誤差を入れてINT型で値を受ける(-0.5 or 0.5)

      if (dcX >= 0)
      { dcH = 0.5M; }
      else
      { dcH = -0.5M; }
             
      // Same range reduction as dcexp1. For x = -1: -1.4427 - 0.5 truncates to K = -1, and the
      // remainder is -1 + 0.6931 = -0.3069.
      int K = (int) ((dcX / dcLOG2) + dcH);

      // 2^ (dcLOG2 * K) の除去分を除く
      dcX -= K * dcLOG2;

      // A continued fraction evaluated from the bottom: Q starts as x²/22 and is folded as x²/(Q +
      // I) for I = 18, 14, 10, 6, so Q ≈ x²/(6 + x²/(10 + …)). With T = x/(2 + Q) approximating
      // tanh(x/2), the returned (2 + Q + x)/(2 + Q − x) equals (1 + T)/(1 − T), which approximates
      // e^x for the small remainder.
      decimal dcX2 = dcX * dcX;
      decimal dcQ = dcX2 / iN_exp;

      for ( int I = 18; 6 <= I; I -= 4 )
      {
        dcQ = dcX2 / (dcQ + I);
      }
      // X = (2 + Q + X) / (2 + Q - X)でeの指数を求め、それから2^K をし、 e^X を求めていく
      return  dcexp( (2 + dcQ + dcX) / (2 + dcQ - dcX), K );
    }

    /// <summary>
    /// pow演算
    /// </summary>
    public static bool Power(double dX, double dY, ref double dValue)
    {
      bool blResult = true;
      double dTemp = 0;

      try
      {
        // Exponents that are whole numbers within the int range take the exact repeated-squaring
        // path, so Power(-2, 3) gives -8 even though a negative base has no real logarithm. An
        // exponent such as 2.5 fails the dY == iY test and goes through Exp(dY·Log(dX)).
        int iY = (int) dY;
        if (dY <= int.MaxValue && dY >= int.MinValue && dY == iY)
        {
          if (Power(dX, iY, ref dTemp))
          {
            dValue = dTemp;
          }
          else
          {
            blResult = false;
          }
        }
        else
        {
          // dX: 底は0より大きい、dY: 指数は実数
          if (dX > 0)
          {
            // e^(y·ln x) for a positive base. An infinite or NaN result is reported as false and
            // leaves dValue unchanged; for example, Power(10, 400.5) overflows and returns false.
            dTemp = System.Math.Exp(dY * System.Math.Log(dX));
            if (double.IsNaN(dTemp))
            {
              blResult = false;
            }
            else if (double.IsPositiveInfinity(dTemp))
            {
              blResult = false;
            }
            else if (double.IsNegativeInfinity(dTemp))
            {
              blResult = false;
            }
            else 
            {
              dValue = dTemp;
            }
          }
          else if (dX != 0 || dY < 0)
          {
            // A negative base, or a zero base with a negative exponent, has no real finite result
            // and is reported as false.
            blResult = false;
          }
          else
          {
            // A zero base with a positive fractional exponent gives 0.
            dValue = 0;
          }
        }
      }
      catch
      { }

      return blResult;
    }

    /// <summary>
    /// X を Y 乗する - iY: 指数は整数
    /// </summary>
    public static bool Power(double dX, int iY, ref double dValue)
    {
      bool blResult = true;

      try
      {
        if (iY == 0)
        { dValue = 1; }
        else
        {
          // Binary exponentiation on |iY|: dX is squared each round and multiplied into dTemp for
          // each set bit. For 3^5 (bits 101): dTemp = 3, dX becomes 9 and then 81, and dTemp = 3 ·
          // 81 = 243. Double overflow yields infinity rather than an exception, so true is still
          // returned in that case.
          int iTemp = System.Math.Abs( iY );
          double dTemp = 1;

          while ( iTemp != 0 )
          {
            if ((iTemp & 1) != 0)
            { dTemp *= dX; }
            dX *= dX;
            iTemp >>= 1;
          }
                    
          if (iY >= 0)
          { dValue = dTemp; }
          else
          {
            // If the positive power is zero, 1 is returned instead of an infinite reciprocal.
            if (dTemp == 0)
            { dValue = 1; }
            else
            { dValue = 1 / dTemp; }
          }
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// X を Y 乗する
    /// </summary>
    public static double Power(double dX, double dY)
    {
      double dResult = 0;
      double dData = 0;

      // Any failure becomes 0, so a caller cannot tell Power(-8, 1.0/3), which fails, from a true
      // zero result. The ref overload reports that difference.
      if (Power( dX, dY, ref dData ))
      { dResult = dData; }
      else
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// Chosen by overload resolution whenever the exponent is an int expression, as in HasuSyori's
    /// Power(10, iKeta). A double exponent, even a whole one such as 2.0, goes to the double
    /// overload, which sends integral values back to the int path.
    /// </summary>
    public static double Power(double dX, int iY)
    {
      double dResult = 0;
      double dData = 0;

      if (Power( dX, iY, ref dData ))
      { dResult = dData; }
      else
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// Multiplies dcX into itself once for each whole unit of |dcY| beyond the first, then inverts
    /// for a negative exponent: dcY = 3 gives x·x·x and dcY = -2 gives 1/(x·x). Decimal overflow,
    /// or a zero base with a negative exponent, is caught and returns 0. The loop count grows with
    /// |dcY|, so large exponents take proportionally long.
    /// </summary>
    public static decimal Power(decimal dcX, decimal dcY)
    {
      decimal dcValue = 0.0M;
      decimal dcLoopValue = 0;
      decimal dcUP = 0;
      bool blUp = true;

      try
      {
        if (dcY == 0)
        { dcValue = 1.0M; }
        else
        {
          if (dcY < 0)
          {
            blUp = false;
            dcUP = -dcY;
          }
          else
          {
            blUp = true;
            dcUP = dcY;
          }

          dcValue = dcX;
          for ( dcLoopValue = 1.0M; dcLoopValue < dcUP; dcLoopValue++ )
          { dcValue *= dcX; }
          if (!blUp)
          {
            dcValue = 1.0M / dcValue;
          }
        }
      }
      catch
      { dcValue = 0.0M; }

      return dcValue;
    }

    /// <summary>
    /// 階乗
    /// </summary>
    public static bool Fact(int iData, ref double dData)
    {
      bool blResult = true;

      try
      {
        if (iData == 0)
        { dData = 1; }
        else
        {
          // Multiplies 2·3·…·|n| and then applies the sign of the input, so Fact(-4) gives -24
          // instead of failing, and 0 gives 1. Inputs above 170 overflow the double to infinity
          // without an exception, so true is still returned.
          int iTemp = System.Math.Abs( iData );
          int iSign = System.Math.Sign( iData );
          dData = 1;
          for (int i = 2; i <= iTemp; i++)
          { dData = dData * i; }

          dData = dData * iSign;
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// 階乗
    /// </summary>
    public static bool Fact(int iData, ref decimal dcData)
    {
      bool blResult = true;

      try
      {
        if (iData == 0)
        { dcData = 1.0M; }
        else
        {
          // Decimal overflow does throw: 27! still fits, but inputs from 28 up make the catch
          // return false, with dcData left holding the last product that fit.
          int iTemp = System.Math.Abs( iData );
          int iSign = System.Math.Sign( iData );
          dcData = 1.0M;

          for (int i = 2; i <= iTemp; i++)
          { dcData = dcData * i; }

          dcData = dcData * iSign;
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// A failure returns 0, which is indistinguishable from atan(0).
    /// </summary>
    public static double Atan(double dData)
    {
      double dResult = 0;
      double dData2 = 0;

      if (Atan( dData, ref dData2 ))
      { dResult = dData2; }

      return dResult;
    }

    /// <summary>
    /// Series-based arctangent. Inputs within MIN_HASU of ±1 map directly to ±π/4, because at |x| =
    /// 1 the power x^(2i+1) would never drop below the loop's stop threshold. Inputs with |x| &gt;
    /// 1 are folded onto their reciprocal so that the series only sees |x| &lt; 1.
    /// </summary>
    public static bool Atan(double dData, ref double dValue)
    {
      bool blResult = true;
      double x = 0;
      double dExponent = 0;
      double dSum = 0;
      double i = 0;
      double dCoef = 0;
      double dPow = 0;

      try
      {
        if (CheckSame( dData, 1 ))
        { dValue = 0.7853981633974483; } // pai/4
        else if (CheckSame( dData, -1 ))
        { dValue = -0.7853981633974483; } // -pai/4
        else
        {
          // For dData > 1 the series runs on 1/dData, and the result is pi/2 - atan(1/dData). For
          // dData < -1 it runs on -1/dData, and the result is atan(-1/dData) - pi/2.
          if (dData > 1)
          { x = 1 / dData; }
          else if (dData < -1)
          { x = -1 / dData; }
          else
          { x = dData; }

          dSum = 0;
          i = 0;

          // Gregory series Σ (-1)^i x^(2i+1)/(2i+1). The loop ends when the power x^(2i+1) itself,
          // not the whole term, drops below 1e-19. The number of terms grows quickly as |x| nears
          // 1: x = 0.5 needs about 32 terms and x = 0.9 about 208.
          do
          {
            dCoef = Power( -1, i );
            dExponent = 2 * i + 1;
            dPow = Power( x, dExponent );

            //精度以下の場合は終了
            if (System.Math.Abs( dPow ) < 0.0000000000000000001)
            {
              break;
            }

            dSum = dSum + dCoef / dExponent * dPow;
            i = i + 1;
          } while ( true );

          // Example: dData = 2 runs the series on 0.5, giving ≈ 0.4636, and returns π/2 − 0.4636 ≈
          // 1.1071, which is atan 2.
          if (dData > 1)
          { dValue = 1.5707963267948966 - dSum; }
          else if (dData < -1)
          { dValue = dSum - 1.5707963267948966; }
          else
          { dValue = dSum; }
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    public static decimal Atan(decimal dcData)
    {
      decimal dcResult = 0.0M;
      decimal dcData2 = 0.0M;

      if (Atan( dcData, ref dcData2 ))
      { dcResult = dcData2; }

      return dcResult;
    }

    /// <summary>
    /// Decimal version of the same series. It tests exactly ±1 rather than using a tolerance, and
    /// each term calls the loop-based decimal Power, so the work grows very quickly as |x|
    /// approaches 1.
    /// </summary>
    public static bool Atan(decimal dcData, ref decimal dcValue)
    {
      bool blResult = true;
      decimal x = 0.0M;
      decimal dcExponent = 0.0M;
      decimal dcSum = 0.0M;
      decimal i = 0.0M;
      decimal dcCoef = 0.0M;
      decimal dcPow = 0.0M;

      try
      {
        if (dcData == 1)
        { dcValue = 0.7853981633974483096156608458M; } // pai/4.0
        else if (dcData == -1)
        { dcValue = -0.7853981633974483096156608458M; } // -pai/4.0
        else
        {
          if (dcData > 1)
          { x = 1.0M / dcData; }
          else if (dcData < -1)
          { x = -1.0M / dcData; }
          else
          { x = dcData; }

          dcSum = 0.0M;
          i = 0.0M;

          do
          {
            dcCoef = Power( -1.0M, i );
            dcExponent = 2.0M * i + 1.0M;
            dcPow = Power( x, dcExponent );

            //精度以下の場合は終了
            if (System.Math.Abs( dcPow ) < 0.0000000000000000001M)
            {
              break;
            }

            dcSum = dcSum + dcCoef / dcExponent * dcPow;
            i = i + 1.0M;
          } while ( true );

          if (dcData > 1.0M)
          { dcValue = 1.5707963267948966192313216916M - dcSum; }
          else if (dcData < -1.0M)
          { dcValue = dcSum - 1.5707963267948966192313216916M; }
          else
          { dcValue = dcSum; }
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    ///  ニュートン法でのルート算出  
    ///  X[n+1]=X[n]-f(X[n])/f'(X[n]) 
    /// </summary>
    public static decimal SQRT(decimal dcData)
    {
      decimal dcResult = -1.0M;
      decimal dcFX = 0.0M;
      decimal dcSubX = 0.0M;
      decimal dcXX = 0.0M;
      decimal x_n = 0.0M;

      try
      {
        // Only positive input is computed. Zero and negatives return -1, so SQRT(0) yields -1
        // rather than 0, and -1 serves as the failure marker.
        if (dcData > 0)
        {
          dcSubX = 0.000000000000000000000000001M;
          dcXX = 0.0M;
          // Newton's method for x² − a = 0, started at (a + 1)/2, which is never below √a, so the
          // iterates fall toward the root. It stops once a step moves x_n by less than 1e-27. For
          // a = 9: 5, 3.4, 3.0235, 3.00009, then 3.
          x_n = (dcData + 1.0M) / 2.0M;

          dcFX = x_n - dcXX;
          while ( !(dcFX > -dcSubX && dcFX < dcSubX) )
          {
            dcXX = x_n;
            x_n = dcXX - ((dcXX * dcXX - dcData) / (2.0M * dcXX));
            dcFX = x_n - dcXX;
          }

          dcResult = x_n;
        }
        else
        { dcResult = -1.0M; }
      }
      catch
      { dcResult = -1.0M; }

      return dcResult;
    }

    /// <summary>
    ///   度数の正規化
    /// '0°～360°の間に補正する
    /// </summary>
    public static double AdjustDegree(double dDegree)
    {
      double dResult = dDegree;

      try
      {
        // Repeated subtraction or addition of 360 brings the angle into [0, 360): 725 becomes 5
        // and -30 becomes 330. The number of passes grows with the magnitude of the input. NaN
        // passes through unchanged because both comparisons are false.
        while ( dResult >= 360 )
        {      // 360°以上の時はループ
          dResult = dResult - 360;
        }

        while ( dResult < 0 )
        {      // 0°以下の時はループ
          dResult = dResult + 360;
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static decimal AdjustDegree(decimal dcDegree)
    {
      decimal dcResult = dcDegree;

      try
      {
        while ( dcResult >= 360.0M )
        {      // 360°以上の時はループ
          dcResult = dcResult - 360.0M;
        }

        while ( dcResult < 0 )
        {      // 0°以下の時はループ
          dcResult = dcResult + 360.0M;
        }
      }
      catch
      { dcResult = 0.0M; }

      return dcResult;
    }

    public static double AdjustRadian(double dRadian)
    {
      double dResult = dRadian;
      double dBai = D_PAI * 2;

      try
      {
        // The result range is [0, 2π) using the double 2π: -π/2 becomes 3π/2.
        while ( dResult >= dBai )
        {      // 2π以上の時はループ
          dResult = dResult - dBai;
        }

        while ( dResult < 0 )
        {      // 0°以下の時はループ
          dResult = dResult + dBai;
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static decimal AdjustRadian(decimal dcRadian)
    {
      decimal dcResult = dcRadian;
      // Result range is [0, 2π).
      decimal dcBai = 6.2831853071795864769252867666M;              // 6.28319L

      try
      {
        // The decimal 2π here keeps results consistent with the DC_PAI-based decimal conversions
        // below.
        while ( dcResult >= dcBai )
        {      // 2π以上の時はループ
          dcResult = dcResult - dcBai;
        }
                
        while ( dcResult < 0 )
        {      // 0°以下の時はループ
          dcResult = dcResult + dcBai;
        }
      }
      catch
      { dcResult = 0.0M; }

      return dcResult;
    }

    /// <summary>
    ///   度数からラジアンに変換
    /// </summary>
    public static double DegreeToRaidan(double dDegree)
    {
      double dResult = dDegree;

      try
      {
        // Converts by dividing by 180 and multiplying by π, then normalizes the result into [0,
        // 2π): 270 gives 3π/2, and -90 also gives 3π/2.
        dResult = dResult / 180;
        dResult = dResult * D_PAI;
        dResult = AdjustRadian( dResult );
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static decimal DegreeToRaidan(decimal dcDegree)
    {
      decimal dcResult = dcDegree;

      try
      {
        // Same conversion using the decimal π; 180 gives DC_PAI itself.
        dcResult /= 180.0M;
        dcResult *= DC_PAI;
        dcResult = AdjustRadian( dcResult );
      }
      catch
      { dcResult = 0; }

      return dcResult;
    }

    public static double RaidanToDegree(double dRadian)
    {
      double dResult = dRadian;

      try
      {
        // The result is normalized into [0, 360): π gives 180, and -π/2 gives 270.
        dResult = dResult * 180;
        dResult = dResult / D_PAI;
        dResult = AdjustDegree( dResult );
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static decimal RaidanToDegree(decimal dcRadian)
    {
      decimal dcResult = dcRadian;

      try
      {
        dcResult = dcResult * 180.0M;
        dcResult = dcResult / DC_PAI;
        dcResult = AdjustDegree( dcResult );
      }
      catch
      { dcResult = 0.0M; }

      return dcResult;
    }

    public static double CalcAngle(double dX, double dY)
    {
      double dResult = 0.0;
      double dBai = 2 * D_PAI;

      try
      {
        // Atan2 returns a value in (-π, π]. Adding 2π, and subtracting it again when the sum
        // reaches 2π, maps that onto [0, 2π). Example: (0, -1) gives -π/2 + 2π = 3π/2, while (1,
        // 0) gives 0 + 2π, which is brought back to 0.
        dResult = System.Math.Atan2( dY, dX );
        dResult = dResult + dBai;
        if (dResult >= dBai)
        { dResult = dResult - dBai; }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// Angle at the middle point (dX2, dY2), measured counter-clockwise from the ray toward point 1
    /// to the ray toward point 3, in [0, 2π). dAngle1 is the direction 1→2, dAngle2 its reverse
    /// 2→1, and dAngle3 the direction 2→3. For (0,0), (1,0), (1,1): dAngle2 = π and dAngle3 = π/2,
    /// so dWork = 2π + π/2 − π and the result is 3π/2. Taking the same points in reverse order
    /// gives π/2.
    /// </summary>
    public static double CalcKyokaku(double dX1, double dY1, double dX2, double dY2, double dX3, double dY3)
    {
      double dResult = 0.0;
      double dBai = 2 * D_PAI;
      double dAngle1 = 0.0;
      double dAngle2 = 0.0;
      double dAngle3 = 0.0;
      double dWork = 0.0;

      try
      {
        dAngle1 = CalcAngle( dX2 - dX1, dY2 - dY1 );
        if (dAngle1 > D_PAI)
        {
          dAngle2 = dAngle1 - D_PAI;
        }
        else
        {
          dAngle2 = dAngle1 + D_PAI;
        }
                
        dAngle3 = CalcAngle( dX3 - dX2, dY3 - dY2 );

        dWork = dBai + dAngle3 - dAngle2;

        if (dWork < 0)
        { dWork = System.Math.Abs( dWork ); }

        dResult = AdjustRadian( dWork );
      }
      catch
      { dResult = 0; }
            
      return dResult;
    }

    public static bool CheckAreaPos(double dX, double dY, double dX1, double dY1, double dX2, double dY2)
    {
      bool blResult = false;

      // The corners may be given in any order. After sorting, the bounds are inclusive, so a point
      // on an edge or corner counts as inside; the comparisons are exact, with no tolerance.
      if (dX1 > dX2)
      {
        double dTemp = dX1;
        dX1 = dX2;
        dX2 = dTemp;
      }

      if (dY1 > dY2)
      {
        double dTemp = dY1;
        dY1 = dY2;
        dY2 = dTemp;
      }

      if (dX1 <= dX && dX <= dX2 && dY1 <= dY && dY <= dY2)
      { blResult = true; }

      return blResult;
    }

    /// <summary>
    /// Returns an outcode: 0 for a point inside or on the border, otherwise the OR of the sides it
    /// lies beyond. Against (0,0)-(10,10), the point (-1, 5) gives LEFT = 1 and (-1, -1) gives LEFT
    /// | TOP = 5. TOP marks the smaller Y and BOTTOM the larger.
    /// </summary>
    public static int CheckRectangleArea(double dX, double dY, double dX1, double dY1, double dX2, double dY2)
    {
      int iResult = 0;

      if (dX1 > dX2)
      {
        double dWork = dX1;
        dX1 = dX2;
        dX2 = dWork;
      }

      if (dY1 > dY2)
      {
        double dWork = dY1;
        dY1 = dY2;
        dY2 = dWork;
      }

      if (dX < dX1)
      { iResult = iResult | (int) eRectangleSide.LEFT; }

      if (dX > dX2)
      { iResult = iResult | (int) eRectangleSide.RIGHT; }

      if (dY < dY1)
      { iResult = iResult | (int) eRectangleSide.TOP; }

      if (dY > dY2)
      { iResult = iResult | (int) eRectangleSide.BOTTOM; }

      return iResult;
    }

    /// <summary>
    /// 四角の領域計算
    /// </summary>
    public static bool CheckRectangleOverlap(double dX1_1, double dY1_1, double dX1_2, double dY1_2, double dX2_1, double dY2_1, double dX2_2, double dY2_2)
    {
      bool blResult = false;

      double dTemp;

      if (dX1_1 > dX1_2)
      {
        dTemp = dX1_1;
        dX1_1 = dX1_2;
        dX1_2 = dTemp;
      }

      if (dY1_1 > dY1_2)
      {
        dTemp = dY1_1;
        dY1_1 = dY1_2;
        dY1_2 = dTemp;
      }

      if (dX2_1 > dX2_2)
      {
        dTemp = dX2_1;
        dX2_1 = dX2_2;
        dX2_2 = dTemp;
      }

      if (dY2_1 > dY2_2)
      {
        dTemp = dY2_1;
        dY2_1 = dY2_2;
        dY2_2 = dTemp;
      }

      // Separating-interval test on each axis with inclusive bounds, so rectangles that only share
      // an edge or a corner, such as (0,0)-(1,1) and (1,1)-(2,2), count as overlapping.
      if (dX1_1 <= dX2_2 && dY1_1 <= dY2_2 && dX1_2 >= dX2_1 && dY1_2 >= dY2_1)
      { blResult = true; }

      return blResult;
    }

    /// <summary>
    /// Tests whether (dX, dY) lies on the segment. If either extent of the segment is within
    /// MIN_HASU, the line equation is skipped and only the bounding box is tested. Otherwise the
    /// point's Y must match the line's Y at dX within MIN_HASU before the box test.
    /// </summary>
    public static bool CheckLineOverlap(double dX1, double dY1, double dX2, double dY2, double dX, double dY)
    {
      bool blFlag = true;
      double dX1_s;
      double dY1_s;
      double dY2_s;

      double dXA, dXB;
      double dYA, dYB;

      if (dX1 > dX2)
      {
        dXB = dX1;
        dX1_s = dX2;
      }
      else
      {
        dXB = dX2;
        dX1_s = dX1;
      }

      if (dY1 > dY2)
      {
        dYB = dY1;
        dY1_s = dY2;
      }
      else
      {
        dYB = dY2;
        dY1_s = dY1;
      }

      if (CheckZero( dX2 - dX1 ) || CheckZero( dY2 - dY1 ))
      { blFlag = true; }
      else
      {
        // Slope-intercept form of the segment's line: dMyu is the slope and dV0 the Y value at X =
        // 0.
        double dMyu = (dY2 - dY1) / (dX2 - dX1);
        double dV0 = dY1 - dMyu * dX1;
        dY2_s = dMyu * dX + dV0;

        if (CheckZero( dY - dY2_s ))
        { blFlag = true; }
        else
        { blFlag = false; }
      }

      // Rounding the box and the point to 6 places lets a point less than about 5e-7 beyond an
      // end, such as one produced by CalcIntersectionPoint with floating error, still pass.
      if (blFlag)
      {
        // 念のため端数処理
        dX1_s = HasuSyori( dX1_s, 6, EHASUSYORI.SHISHAGONYU );
        dXB = HasuSyori( dXB, 6, EHASUSYORI.SHISHAGONYU );

        dY1_s = HasuSyori( dY1_s, 6, EHASUSYORI.SHISHAGONYU );
        dYB = HasuSyori( dYB, 6, EHASUSYORI.SHISHAGONYU );

        dXA = HasuSyori( dX, 6, EHASUSYORI.SHISHAGONYU );
        dYA = HasuSyori( dY, 6, EHASUSYORI.SHISHAGONYU );

        if (dX1_s <= dXA && dXA <= dXB && dY1_s <= dYA && dYA <= dYB)
        { return true; }
        else
        { return false; }
      }

      return blFlag;
    }

    /// <summary>
    /// Solves for the parameter t along segment 1 where it meets the line of segment 2, using 2-D
    /// cross products. A bunbo within MIN_HASU means the segments are parallel or collinear; the
    /// result is then false, and dX and dY are not written. For (0,0)-(2,2) against (0,2)-(2,0):
    /// bunsi = -4, bunbo = -8, t = 0.5, giving the point (1,1).
    /// </summary>
    public static bool CalcIntersectionPoint(double dX1_1, double dY1_1, double dX1_2, double dY1_2, double dX2_1, double dY2_1, double dX2_2, double dY2_2, ref double dX, ref double dY)
    {
      bool blResult = true;
      double bunsi, bunbo;
      double t;

      bunsi = (dX2_1 - dX1_1) * (dY2_2 - dY2_1) - (dX2_2 - dX2_1) * (dY2_1 - dY1_1);
      bunbo = (dX1_2 - dX1_1) * (dY2_2 - dY2_1) - (dX2_2 - dX2_1) * (dY1_2 - dY1_1);
      if (CheckZero( bunbo ))
      { blResult = false; }

      if (blResult)
      {
        t = bunsi / bunbo;
        dX = dX1_1 + t * (dX1_2 - dX1_1);
        dY = dY1_1 + t * (dY1_2 - dY1_1);

        // The point from t lies on both infinite lines, and these two checks confine it to both
        // segments. When it lies outside either segment, false is returned but dX and dY still
        // hold the computed point.
        if (!CheckLineOverlap( dX1_1, dY1_1, dX1_2, dY1_2, dX, dY ))
        { blResult = false; }

        if (!CheckLineOverlap( dX2_1, dY2_1, dX2_2, dY2_2, dX, dY ))
        { blResult = false; }
      }

      return blResult;
    }

    /// <summary>
    /// Clips the segment L1-L2 to the rectangle (dX1,dY1)-(dX2,dY2) and returns the visible part in
    /// dP1-dP2. The outputs start as the sentinel double.MaxValue, and any sentinel left at the end
    /// turns the result false. Endpoints inside or on the border are kept unchanged, and a missing
    /// end comes from intersections with the rectangle's four edges.
    /// </summary>
    public static bool CalcClippingPointLine(double dLX1, double dLY1, double dLX2, double dLY2, double dX1, double dY1, double dX2, double dY2, ref double dPX1, ref double dPY1, ref double dPX2, ref double dPY2)
    {
      bool blResult = true;
      int i;
      bool blFirstPoint = false;
      bool blSecondPoint = false;
      double[] xcross = new double[4];
      double[] ycross = new double[4];
      int count = 0;

      for (i = 0; i < 4; i++)
      {
        xcross[i] = 0;
        ycross[i] = 0;
      }

      dPX1 = double.MaxValue;
      dPY1 = double.MaxValue;
      dPX2 = double.MaxValue;
      dPY2 = double.MaxValue;

      if (CheckRectangleArea( dLX1, dLY1, dX1, dY1, dX2, dY2 ) > 0)
      { blFirstPoint = false; }
      else
      { blFirstPoint = true; }

      if (CheckRectangleArea( dLX2, dLY2, dX1, dY1, dX2, dY2 ) > 0)
      { blSecondPoint = false; }
      else
      { blSecondPoint = true; }

      if (blFirstPoint && blSecondPoint)
      {
        dPX1 = dLX1;
        dPY1 = dLY1;
        dPX2 = dLX2;
        dPY2 = dLY2;
      }//両方画面内
      else if (!blFirstPoint && !blSecondPoint)
      {
        // Edge index and bit value: 0 is the x = dX1 edge (bit 1), 1 the y = dY1 edge (bit 4), 2
        // the x = dX2 edge (bit 2), and 3 the y = dY2 edge (bit 8). The branches below test these
        // bits to learn which edges were crossed.
        if (CalcIntersectionPoint( dX1, dY1, dX1, dY2, dLX1, dLY1, dLX2, dLY2, ref xcross[0], ref ycross[0] ))
        { count++; }
        if (CalcIntersectionPoint( dX1, dY1, dX2, dY1, dLX1, dLY1, dLX2, dLY2, ref xcross[1], ref ycross[1] ))
        { count = count + 4; }
        if (CalcIntersectionPoint( dX2, dY1, dX2, dY2, dLX1, dLY1, dLX2, dLY2, ref xcross[2], ref ycross[2] ))
        { count = count + 2; }
        if (CalcIntersectionPoint( dX1, dY2, dX2, dY2, dLX1, dLY1, dLX2, dLY2, ref xcross[3], ref ycross[3] ))
        { count = count + 8; }

        // With both endpoints outside, the first edge hit in the order 0, 1, 2, 3 supplies dP1 and
        // the next edge hit supplies dP2. A segment through a corner hits two edges at the same
        // point. No hits means the segment misses the rectangle, and false is returned.
        if (count > 0)
        {
          bool bln1 = ((count & 1) > 0);
          bool bln2 = ((count & 4) > 0);
          bool bln3 = ((count & 2) > 0);
          bool bln4 = ((count & 8) > 0);
          if (bln1)
          {
            dPX1 = xcross[0];
            dPY1 = ycross[0];
            if (bln2)
            {
              dPX2 = xcross[1];
              dPY2 = ycross[1];
            }
            else if (bln3)
            {
              dPX2 = xcross[2];
              dPY2 = ycross[2];
            }
            else
            {
              dPX2 = xcross[3];
              dPY2 = ycross[3];
            }
          }
          else if (bln2)
          {
            dPX1 = xcross[1];
            dPY1 = ycross[1];
            if (bln3)
            {
              dPX2 = xcross[2];
              dPY2 = ycross[2];
            }
            else
            {
              dPX2 = xcross[3];
              dPY2 = ycross[3];
            }
          }
          else
          {
            if (bln3)
            {
              dPX1 = xcross[2];
              dPY1 = ycross[2];
            }
            if (bln4)
            {
              dPX2 = xcross[3];
              dPY2 = ycross[3];
            }
          }
        }
        else
        { blResult = false; }
      }//両方画面外
      else
      {
        if (CalcIntersectionPoint( dX1, dY1, dX1, dY2, dLX1, dLY1, dLX2, dLY2, ref xcross[0], ref ycross[0] ))
        { count++; }
        if (CalcIntersectionPoint( dX1, dY1, dX2, dY1, dLX1, dLY1, dLX2, dLY2, ref xcross[1], ref ycross[1] ))
        { count = count + 4; }
        if (CalcIntersectionPoint( dX2, dY1, dX2, dY2, dLX1, dLY1, dLX2, dLY2, ref xcross[2], ref ycross[2] ))
        { count = count + 2; }
        if (CalcIntersectionPoint( dX1, dY2, dX2, dY2, dLX1, dLY1, dLX2, dLY2, ref xcross[3], ref ycross[3] ))
        { count = count + 8; }

        // With one endpoint inside, that endpoint is kept and the other end takes the crossing
        // from the first edge hit in the order 0, 1, 2, 3.
        if (blFirstPoint)
        {
          dPX1 = dLX1;
          dPY1 = dLY1;
          bool bln1 = ((count & 1) > 0);
          bool bln2 = ((count & 4) > 0);
          bool bln3 = ((count & 2) > 0);
          if (bln1)
          {
            dPX2 = xcross[0];
            dPY2 = ycross[0];
          }
          else if (bln2)
          {
            dPX2 = xcross[1];
            dPY2 = ycross[1];
          }
          else if (bln3)
          {
            dPX2 = xcross[2];
            dPY2 = ycross[2];
          }
          else
          {
            dPX2 = xcross[3];
            dPY2 = ycross[3];
          }
        }
        else
        {
          dPX2 = dLX2;
          dPY2 = dLY2;
          bool bln1 = ((count & 1) > 0);
          bool bln2 = ((count & 4) > 0);
          bool bln3 = ((count & 2) > 0);
          if (bln1)
          {
            dPX1 = xcross[0];
            dPY1 = ycross[0];
          }
          else if (bln2)
          {
            dPX1 = xcross[1];
            dPY1 = ycross[1];
          }
          else if (bln3)
          {
            dPX1 = xcross[2];
            dPY1 = ycross[2];
          }
          else
          {
            dPX1 = xcross[3];
            dPY1 = ycross[3];
          }
        }
      }

      // Any coordinate still at the sentinel means no suitable crossing was found for that end.
      if (dPX1 == double.MaxValue || dPY1 == double.MaxValue || dPX2 == double.MaxValue || dPY2 == double.MaxValue)
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// 端数処理を行った小数点数を返す
    /// </summary>
    public static double HasuSyori(double dData, string szFormatString, EHASUSYORI eKind)
    {
      double dResult = 0;
      int iKeta = 0;
      int iPos = 0;

      if (szFormatString == string.Empty)
      {
        dResult = dData;
      }
      else
      {
        // The number of places is the count of characters after the first '.', so "0.00" and
        // "#,##0.00" both give 2, and "0.0#" also gives 2. A format with no '.' rounds to whole
        // numbers.
        iPos = szFormatString.IndexOf( ".", 0 );    // 小数位計算
        if (iPos >= 0)
        {
          iKeta = szFormatString.Length - (iPos + 1);
          dResult = HasuSyori( dData, iKeta, eKind );
        }
        else
        { dResult = HasuSyori( dData, 0, eKind ); }
      }

      return dResult;
    }

    /// <summary>
    /// 端数処理を行った小数点数を返す
    /// </summary>
    public static double HasuSyori(double dData, int iKeta, EHASUSYORI eKind)
    {
      double dResult = 0.0;
      double dBai;

      try
      {
        // A negative digit count is treated as positive, so -2 behaves like 2.
        if (iKeta < 0)
        { iKeta = System.Math.Abs( iKeta ); }

        // The ±1e-9 nudge away from zero lifts values stored a hair short of a boundary onto it
        // before scaling. Rounding 2.345 to two places: 2.345000001 × 100 = 234.5000001, plus 0.5
        // gives 235.0000001, which truncates to 235 and divides back to 2.35.
        if (dData > 0)
        { dData = dData + 0.000000001; }
        else if (dData < 0)
        { dData = dData - 0.000000001; }

        // Power(10, iKeta) uses the integer-exponent overload, which builds the power of ten by
        // repeated squaring.
        dBai = Power( 10, iKeta );
        dData = dData * dBai;

        // KIRIAGE example at two places: 2.341 becomes 234.1000001 + 0.9999998 = 235.0999999,
        // which truncates to 235 and gives 2.35. 2.34 itself becomes 234.9999999 and stays 2.34.
        switch (eKind)
        {
          case EHASUSYORI.SHISHAGONYU:
            if (dData > 0)
            { dData = dData + 0.5; }
            else if (dData < 0)
            { dData = dData - 0.5; }
            break;

          case EHASUSYORI.KIRIAGE:
            // Adds 1 less twice the scaled 1e-9 nudge, so that a value more than 1e-9 past a
            // boundary rounds up and a value on the boundary stays.
            if (dData > 0)
            { dData = dData + (1 - 0.000000002 * dBai); }
            else if (dData < 0)
            { dData = dData - (1 - 0.000000002 * dBai); }
            break;
        }

        double intData = 0;
        // Modf truncates toward zero, so the ±0.5 added for rounding makes halves round away from
        // zero. -2.5 at zero places becomes -3.000000001, then -3.
        Modf( dData, ref intData );

        dResult = intData / dBai;
      }
      catch
      {        // Nothing
      }

      return dResult;
    }

    /// <summary>
    /// 端数処理を行った小数点数を文字列で返す
    /// </summary>
    public static string HasuSyoriS(double dData, string szFormatString, EHASUSYORI eKind)
    {
      // Rounds to the number of places counted from the format, then formats with the same string
      // in the current culture. 2.345 with "0.00" and SHISHAGONYU gives "2.35", with the culture's
      // decimal separator.
      return HasuSyori( dData, szFormatString, eKind).ToString( szFormatString );
    }
    /// <summary>
    /// 端数処理を行った小数点数を文字列で返す
    /// </summary>
    public static string HasuSyoriS(double dData, int iKeta, EHASUSYORI eKind)
    {
      double dTemp;
      string szFormat;

      // Builds "0." followed by iKeta zeros, so 3 gives "0.000". Zero or a negative iKeta uses
      // "0", so a negative count still rounds to |iKeta| places but prints no decimals.
      if (iKeta > 0)
      {
        szFormat = "0.";

        int iLen = szFormat.Length + iKeta;
        szFormat = szFormat.PadRight( iLen, '0' );
      }
      else
      { szFormat = "0"; }

      dTemp = HasuSyori( dData, iKeta, eKind );
      return dTemp.ToString( szFormat );
    }

    /// <summary>
    /// Returns the fractional part and puts the integer part, truncated toward zero, in dInteger:
    /// 2.75 gives 2 and 0.75, and -2.75 gives -2 and -0.75.
    /// </summary>
    public static double Modf(double dData, ref double dInteger)
    {
      double dResult = dData;

      try
      {
        if (dData >= 0)
        { dInteger = System.Math.Floor( dData ); }
        else
        { dInteger = System.Math.Ceiling( dData ); }

        dResult = dData - dInteger;
      }
      catch
      {        // Nothing
      }

      return dResult;
    }

    /// <summary>
    /// 小数位四捨五入してInt32で返す
    /// </summary>
    public static int ToInt32(double dData)
    {
      int iResult = 0;

      try
      {
        // Rounding half away from zero through HasuSyori first means Convert.ToInt32, which would
        // round halves to even, only sees whole numbers: 2.5 gives 3, not 2. A rounded value
        // outside the int range yields 0, as does any exception.
        double dResult = HasuSyori( dData, 0, EHASUSYORI.SHISHAGONYU );

        if (dResult < int.MinValue)
        { dResult = 0.0; }
        else if (dData > int.MaxValue)
        { dResult = 0.0; }

        iResult = System.Convert.ToInt32( dResult );
      }
      catch
      { iResult = 0; }

      return iResult;
    }

    /// <summary>
    /// 小数位四捨五入してUInt32で返す
    /// </summary>
    public static uint ToUInt32(double dData)
    {
      uint uiResult = 0;

      try
      {
        // Same as ToInt32: 4.5 gives 5. Anything that rounds below 0 or above uint.MaxValue yields
        // 0, so -3 gives 0 without any error signal.
        double dResult = HasuSyori(dData, 0, EHASUSYORI.SHISHAGONYU);

        if (dResult < uint.MinValue)
        { dResult = 0.0; }
        else if (dResult > uint.MaxValue)
        { dResult = 0.0; }

        uiResult = System.Convert.ToUInt32(dResult);
      }
      catch
      {
        uiResult = 0;
      }

      return uiResult;
    }

    /// <summary>
    /// Maps dSrc linearly from [dSrcMin, dSrcMax] onto [dDestMin, dDestMax]: 5 in 0..10 onto
    /// 100..200 gives 150. Both ranges are reordered to ascending first, so a target given as
    /// 200..100 still maps 5 to 150; the mapping cannot be inverted this way. Values outside the
    /// source range extrapolate. A source range narrower than MIN_HASU returns false and leaves
    /// dDest unchanged.
    /// </summary>
    public static bool ConvertValue(double dSrc, ref double dDest, double dSrcMin, double dSrcMax, double dDestMin, double dDestMax)
    {
      bool blResult = false;
      double dAngle = 0;

      try
      {
        if (dSrcMin > dSrcMax)
        {
          double dTemp = dSrcMin;
          dSrcMin = dSrcMax;
          dSrcMax = dTemp;
        }

        if (dDestMin > dDestMax)
        {
          double dTemp = dDestMin;
          dDestMin = dDestMax;
          dDestMax = dTemp;
        }

        if (!CheckSame( dSrcMax, dSrcMin ))
        {
          dAngle = (dDestMax - dDestMin) / (dSrcMax - dSrcMin);
          // 値の変換
          dDest = dAngle * (dSrc - dSrcMin);
          dDest = dDest + dDestMin;
          blResult = true;
        }
        else
        { blResult = false; }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// Whole seconds since DateTime.MinValue. The tick count is divided as a long, truncating any
    /// fraction of a second, before the conversion to double, and the DateTime's Kind is ignored.
    /// </summary>
    public static double CalcSecond(System.DateTime dtData)
    {
      return (dtData.Ticks / TimeSpan.TicksPerSecond);
    }

    #region 各種計算関数

    /// <summary>
    /// Validates an inclusive index range: both ends must lie within 0..Length−1, or the result is
    /// false. A reversed range is swapped through the ref parameters, so callers continue with
    /// iStart ≤ iEnd. A null array throws inside and is reported as false.
    /// </summary>
    public static bool CheckArrayParameter(ref double[] adData, ref int iStart, ref int iEnd)
    {
      bool blResult = true;
      int iTemp = 0;
      int iLen = 0;

      try
      {
        iLen = adData.Length;

        if (iLen <= iStart || iLen <= iEnd)
        { blResult = false; }
        else if (iStart < 0 || iEnd < 0)
        { blResult = false; }
        else if (iStart > iEnd)
        {
          iTemp = iStart;
          iStart = iEnd;
          iEnd = iTemp;
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// Same inclusive range check for uint arrays, used before the standard deviation copies the
    /// range into a double array.
    /// </summary>
    public static bool CheckArrayParameter(ref uint[] auiData, ref int iStart, ref int iEnd)
    {
      bool blResult = true;
      int iTemp = 0;
      int iLen = 0;

      try
      {
        iLen = auiData.Length;

        if (iLen <= iStart || iLen <= iEnd)
        { blResult = false; }
        else if (iStart < 0 || iEnd < 0)
        { blResult = false; }
        else if (iStart > iEnd)
        {
          iTemp = iStart;
          iStart = iEnd;
          iEnd = iTemp;
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// Same check for validity-flag arrays, so a flag array shorter than the range rejects the
    /// whole range.
    /// </summary>
    public static bool CheckArrayParameter(ref bool[] ablData, ref int iStart, ref int iEnd)
    {
      bool blResult = true;
      int iTemp = 0;
      int iLen = 0;

      try
      {
        iLen = ablData.Length;

        if (iLen <= iStart || iLen <= iEnd)
        { blResult = false; }
        else if (iStart < 0 || iEnd < 0)
        { blResult = false; }
        else if (iStart > iEnd)
        {
          iTemp = iStart;
          iStart = iEnd;
          iEnd = iTemp;
        }
      }
      catch
      { blResult = false; }

      return blResult;
    }

    /// <summary>
    /// Counts the indexes in the range whose value lies in [dValidMin, dValidMax] and, when
    /// ablValid is given, whose flag is true. A null ablValid means no index is excluded by flags.
    /// A failed range check gives 0.
    /// </summary>
    public static int CountValidDataArray(ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax)
    {
      int iResult = 0;

      // The check may swap iStart and iEnd in these local copies, and the loop below uses the
      // swapped, ascending order.
      bool blFlag = CheckArrayParameter( ref adData, ref iStart, ref iEnd );
      if (blFlag)
      {
        // 配列の範囲のチェックを行う
        if (ablValid != null)
        { blFlag = CheckArrayParameter( ref ablValid, ref iStart, ref iEnd ); }
        else
        { blFlag = true; }

        if (blFlag)
        {
          for ( int i = iStart ; i <= iEnd ; i++ )
          {
            if (CheckValidDataArray( i, ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ))
            { iResult = iResult + 1; }
          }
        }
      }

      return iResult;
    }

    /// <summary>
    /// The range is re-checked on every call, so an iIndex outside the ordered range is never
    /// valid. NaN never passes the min/max comparisons. With the default bounds
    /// double.MinValue..double.MaxValue, the infinities are excluded too.
    /// </summary>
    public static bool CheckValidDataArray(int iIndex, ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax)
    {
      bool blResult = false;
      double dValue;

      bool blFlag = CheckArrayParameter( ref adData, ref iStart, ref iEnd );
      if (blFlag)
      {
        // 配列の範囲のチェックを行う
        if (ablValid != null)
        { blFlag = CheckArrayParameter( ref ablValid, ref iStart, ref iEnd ); }
        else
        { blFlag = true; }

        if (blFlag)
        {
          if (iStart <= iIndex && iIndex <= iEnd)
          {
            dValue = adData[iIndex];
            if (ablValid != null)
            {
              if (ablValid[iIndex])
              {
                if (dValidMin <= dValue && dValue <= dValidMax)
                { blResult = true; }
              }
            }
            else
            {
              if (dValidMin <= dValue && dValue <= dValidMax)
              { blResult = true; }
            }
          }
        }
      }

      return blResult;
    }

    /// <summary>
    /// Covers the whole array. An empty array gives iEnd = -1, which fails the range check and
    /// yields 0.
    /// </summary>
    public static double CalcSum(ref double[] adData)
    {
      return CalcSum( ref adData, 0, adData.Length - 1 );
    }

    /// <summary>
    /// No flags and the full finite double range, so every finite value in the range is summed.
    /// </summary>
    public static double CalcSum(ref double[] adData, int iStart, int iEnd)
    {
      bool[] ablValid = null;
      return CalcSum( ref adData, ref ablValid, iStart, iEnd, double.MinValue, double.MaxValue );
    }

    /// <summary>
    /// Adds only the values CheckValidDataArray accepts, and returns 0 when none are valid or the
    /// range is bad. Example: {1, 5, 9} with flags {true, false, true} sums to 10.
    /// </summary>
    public static double CalcSum(ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax)
    {
      double dSum = 0;
      int i = 0;

      try
      {
        // 有効なデータの数を求める
        if (CountValidDataArray( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ) > 0)
        {
          dSum = 0;
          for ( i = iStart ; i <= iEnd ; i++ )
          {
            bool blFlag = false;
            if (CheckValidDataArray( i, ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ))
            { blFlag = true; }

            if (blFlag)
            { dSum = dSum + adData[i]; }
          }
        }
      }
      catch
      { dSum = 0; }

      return dSum;
    }

    public static double CalcAverage(ref double[] adData)
    {
      return CalcAverage( ref adData, 0, adData.Length - 1 );
    }

    public static double CalcAverage(ref double[] adData, int iStart, int iEnd)
    {
      bool[] ablValid = null;
      return CalcAverage( ref adData, ref ablValid, iStart, iEnd, double.MinValue, double.MaxValue );
    }

    /// <summary>
    /// Divides the sum of valid values by their count, so excluded values do not dilute the mean:
    /// {1, 5, 9} with flags {true, false, true} gives 5. No valid values, or a bad range, gives 0.
    /// </summary>
    public static double CalcAverage(ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax)
    {
      double dResult = 0;
      int iValidData = 0;

      try
      {
        bool blFlag = CheckArrayParameter( ref adData, ref iStart, ref iEnd );
        if (blFlag)
        {
          if ((iEnd - iStart + 1) > 0)
          {
            // 有効なデータの数を求める
            iValidData = CountValidDataArray( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax );
            if (iValidData > 0)
            {
              dResult = CalcSum( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax );
              dResult = dResult / iValidData;
            }
            else
            { dResult = 0; }
          }
          else
          { dResult = 0; }
        }
        else
        { dResult = 0; }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static bool CalcMinMaxAverage(ref double[] adData, ref double dMin, ref double dMax, ref double dAverage)
    {
      return CalcMinMaxAverage(ref adData, 0, adData.Length - 1, ref dMin, ref dMax, ref dAverage);
    }

    /// <summary>
    /// iDataCount counts elements from index 0, so 3 covers indexes 0..2.
    /// </summary>
    public static bool CalcMinMaxAverage(ref double[] adData, int iDataCount, ref double dMin, ref double dMax, ref double dAverage)
    {
      return CalcMinMaxAverage( ref adData, 0, iDataCount - 1, ref dMin, ref dMax, ref dAverage );
    }

    public static bool CalcMinMaxAverage(ref double[] adData, int iStart, int iEnd, ref double dMin, ref double dMax, ref double dAverage)
    {
      bool[] ablValid = null;
      return CalcMinMaxAverage( ref adData, ref ablValid, iStart, iEnd, double.MinValue, double.MaxValue, ref dMin, ref dMax, ref dAverage );
    }

    /// <summary>
    /// Collects min, max and mean of the valid values in one pass. When the range is valid but no
    /// value passes, it still returns true, with dMin = double.MaxValue, dMax = double.MinValue and
    /// dAverage = 0; those sentinel values are the only sign that nothing was counted.
    /// </summary>
    public static bool CalcMinMaxAverage(ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax, ref double dMin, ref double dMax, ref double dAverage)
    {
      bool blFlag = true;
      int i;
      double dValue;
      bool blFlag2 = false;

      try
      {
        blFlag = CheckArrayParameter( ref adData, ref iStart, ref iEnd );
        if (blFlag)
        {
          if (ablValid != null)
          { blFlag2 = CheckArrayParameter( ref ablValid, ref iStart, ref iEnd ); }
          else
          { blFlag2 = true; }

          if (blFlag2)
          {
            if ((iEnd - iStart + 1) > 0)
            {
              // These start values are replaced on the first valid comparison.
              dMin = double.MaxValue;
              dMax = double.MinValue;
              dAverage = 0;

              int iTemp = 0;
              for ( i = iStart; i <= iEnd; i++ )
              {
                dValue = adData[i];
                blFlag2 = false;
                if (ablValid != null)
                {
                  if (ablValid[i])
                  {
                    if (dValidMin <= dValue && dValue <= dValidMax)
                    { blFlag2 = true; }
                  }
                }
                else
                {
                  if (dValidMin <= dValue && dValue <= dValidMax)
                  { blFlag2 = true; }
                }

                if (blFlag2)
                {
                  if (dValue > dMax)
                  { dMax = dValue; }

                  if (dValue < dMin)
                  { dMin = dValue; }

                  dAverage = dAverage + dValue;
                  iTemp++;
                }
              }

              if (iTemp > 0)
              { dAverage = dAverage / iTemp; }
              else
              { dAverage = 0; }
            }
            else
            { blFlag = false; }
          }
          else
          { blFlag = false; }
        }
        else
        { blFlag = false; }
      }
      catch
      { blFlag = false; }

      return blFlag;
    }

    public static double CalcDispersion(ref double[] adData)
    {
      return CalcDispersion( ref adData, 0, adData.Length - 1 );
    }

    public static double CalcDispersion(ref double[] adData, int iStart, int iEnd)
    {
      bool[] ablValid = null;
      return CalcDispersion( ref adData, ref ablValid, iStart, iEnd, double.MinValue, double.MaxValue );
    }

    /// <summary>
    /// Sample variance with divisor n − 1, computed as the sum of squares minus n·mean². {1, 2, 3}
    /// gives 14 − 3·4 = 2, divided by 2, so 1. Fewer than two valid values give 0.
    /// </summary>
    public static double CalcDispersion(ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax)
    {
      double dResult = 0;
      int i;
      int iTemp = 0;
      double dTemp = 0;
      double dAverage = 0;

      try
      {
        bool blFlag = CheckArrayParameter( ref adData, ref iStart, ref iEnd );
        if (blFlag && CountValidDataArray( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ) > 1)
        {
          dAverage = CalcAverage( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax );
          dTemp = 0;
          iTemp = 0;
          for ( i = iStart ; i <= iEnd ; i++ )
          {
            if (CheckValidDataArray( i, ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ))
            {
              dTemp = dTemp + Power( adData[i], 2 );
              iTemp++;
            }
          }

          if (iTemp > 1)
          {
            dTemp = dTemp - iTemp * Power( dAverage, 2 );
            dResult = dTemp / (iTemp - 1);
          }
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static double CalcStandardDeviation(ref uint[] auiData)
    {
      return CalcStandardDeviation( ref auiData, auiData.Length );
    }

    public static double CalcStandardDeviation(ref uint[] auiData, int iDataCount)
    {
      if (auiData.Length < iDataCount)
      { iDataCount = auiData.Length; }

      return CalcStandardDeviation( ref auiData, 0, iDataCount - 1 );
    }

    public static double CalcStandardDeviation(ref uint[] auiData, int iStart, int iEnd)
    {
      double dResult = 0;

      try
      {
        int iLen = 0;

        // An empty array, or a range of a single index, gives 0 directly. Otherwise the range is
        // copied into a double array and passed to the double overload.
        if (!(auiData.Length == 0))
        {
          if (!(iStart == iEnd))
          {
            if (CheckArrayParameter( ref auiData, ref iStart, ref iEnd ))
            {
              // Copies the iEnd - iStart + 1 elements of the inclusive range starting at iStart, and
              // the statistics then run on that copy.
              iLen = iEnd - iStart + 1;
              if (iLen > 0)
              {
                int min = Math.Min( iLen, auiData.Length );
                double[] adData = new double[min];
                Array.Copy( auiData, iStart, adData, 0, min );
                dResult = CalcStandardDeviation( ref adData, 0, min - 1 );
              }
            }
          }
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    public static double CalcStandardDeviation(ref double[] adData)
    {
      return CalcStandardDeviation( ref adData, adData.Length );
    }

    /// <summary>
    /// A count above the array length is reduced to the length, so an oversized count uses the
    /// whole array.
    /// </summary>
    public static double CalcStandardDeviation(ref double[] adData, int iDataCount)
    {
      if (adData.Length < iDataCount)
      { iDataCount = adData.Length; }

      return CalcStandardDeviation( ref adData, 0, iDataCount - 1 );
    }

    public static double CalcStandardDeviation(ref double[] adData, int iStart, int iEnd)
    {
      bool[] ablValid = null;
      return CalcStandardDeviation( ref adData, ref ablValid, iStart, iEnd, double.MinValue, double.MaxValue );
    }

    /// <summary>
    /// Square root of CalcDispersion's sample variance, so {1, 2, 3} gives 1. A single-index range
    /// returns 0 directly.
    /// </summary>
    public static double CalcStandardDeviation(ref double[] adData, ref bool[] ablValid, int iStart, int iEnd, double dValidMin, double dValidMax)
    {
      double dResult = 0;

      try
      {
        if (!(iStart == iEnd))
        {
          if (CheckArrayParameter( ref adData, ref iStart, ref iEnd ) && CountValidDataArray( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ) > 0)
          { dResult = System.Math.Sqrt( CalcDispersion( ref adData, ref ablValid, iStart, iEnd, dValidMin, dValidMax ) ); }
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// Fits V = V0·e^(−μ·value) through (dValue1, dV1) and (dValue2, dV2): μ = ln(dV1/dV2)/(dValue2
    /// − dValue1) and V0 = dV1·e^(μ·dValue1). The points (0, 100) and (1, 50) give μ = ln 2 ≈ 0.693
    /// and V0 = 100. Double arithmetic does not throw, so equal dValue inputs or a non-positive
    /// ratio produce infinite or NaN results while the method still returns true.
    /// </summary>
    public static bool CalcMyuV0(double dValue1, double dValue2, double dV1, double dV2, ref double dMyu, ref double dV0)
    {
      bool blResult = true;

      try
      {
        dMyu = System.Math.Log( dV1 / dV2 ) / (dValue2 - dValue1);
        dV0 = dV1 / System.Math.Exp( -1 * dMyu * dValue1 );
      }
      catch
      {
        blResult = false;
      }

      return blResult;
    }

    /// <summary>
    ///X &lt;&gt; 0 として X：引き数
    /// </summary>
    public static double CubeRoot(double dX)            // 立方根
    {
      double dResult = 0;
      double c = 0;
      double p = 0;
      double p_old = 0;
      bool blFlag;

      if (!(dX == 0))
      {
        if (dX > 0)
        { blFlag = true; }
        else
        {
          blFlag = false;
          dX = System.Math.Abs( dX );
        }

        // Starts at max(|x|, 1), which is at or above the cube root, and iterates p += (x −
        // p³)/(2p² + x/p). The iterates fall toward the root, and the loop stops as soon as one
        // fails to fall, returning the previous value. For x = 8: 8, then about 4.09, then on down
        // to 2. Zero returns 0, and a negative input has its sign restored at the end.
        if (dX > 1)
        { p = dX; }
        else
        { p = 1; }

        do
        {
          p_old = p;
          c = p * p;

          // 精度以下になったら終了
          if (CheckZero( p ))
          {
            break;
          }

          p = p + (dX - c * p) / (c * 2 + dX / p);
        } while ( p < p_old );

        if (blFlag)
        { dResult = p_old; }
        else
        { dResult = -1 * p_old; }
      }

      return dResult;
    }

    /// <summary>
    /// LU分解法準備
    /// </summary>
    public static double Lu(int iMatrix, ref CMathMatrix mA, ref int[] aiIp)
    {
      double a = 0;
      double emax, absemax;

      int i;
      int j;
      double vsp;
      double dValue;
      int ipinv;
      int k;
      int ipim = 0;

      CMathVector vS = null;

      try
      {
        // In-place LU decomposition with scaled partial pivoting. mA is overwritten with the
        // multipliers below the diagonal and U on and above it, and rows are addressed through the
        // permutation aiIp instead of being moved. The return value is the determinant (the
        // product of the pivots, negated for each swap), or 0 as soon as a row is all zero or a
        // pivot is exactly 0. aiIp must hold at least iMatrix entries.
        vS = new CMathVector( iMatrix );
        if (!(vS == null))
        {
          a = 0;
          i = 0;
          // vS[i] is 1 over the largest |entry| of row i, so pivot candidates are compared
          // relative to their own row's scale. For rows (1000, 2000) and (1, 1), the column-0
          // candidates score 0.5 and 1, and the second row becomes the pivot.
          for (; i < iMatrix; i++)
          {
            aiIp[i] = i;
            emax = 0;

            j = 0;
            for (; j < iMatrix; j++)
            {
              absemax = System.Math.Abs( mA[i, j] );
              emax = (absemax > emax) ? absemax : emax;
            }

            if (CheckZero( emax ))
            { return a; }

            vS[i] = 1 / emax;
          }

          a = 1;

          j = 0;
          for (; j < iMatrix; j++)
          {
            emax = -1;

            i = j;
            for (; i < iMatrix; i++)
            {
              ipinv = aiIp[i];
              dValue = vS[ipinv];
              absemax = System.Math.Abs( mA[ipinv, j] ) * dValue;

              if (absemax > emax)
              {
                emax = absemax;
                ipim = i;
              }
            }


            ipinv = aiIp[ipim];
            // Swapping entries of aiIp stands in for swapping matrix rows, and each swap flips the
            // determinant's sign.
            if (!(ipim == j))
            {
              aiIp[ipim] = aiIp[j];
              aiIp[j] = ipinv;
              a = -a;
            }

            vsp = mA[ipinv, j];
            a = a * vsp;
            if (vsp == 0)
            { return a; }

            // Elimination: each remaining row stores its multiplier in column j and subtracts that
            // multiple of the pivot row from its later columns.
            k = j + 1;
            for (; k < iMatrix; k++)
            {
              int iRow = aiIp[k];
              mA[iRow, j] = (dValue = mA[iRow, j] / vsp);
              int kk = j + 1;

              for (; kk < iMatrix; kk++)
              { mA[iRow, kk] = mA[iRow, kk] - dValue * mA[ipinv, kk]; }
            }
          }
        }
      }
      catch
      {        // Nothing
      }

      return a;
    }

    /// <summary>
    /// LU法で解を求める
    /// </summary>
    public static void Solve(int iMatrix, CMathMatrix mA, CMathVector vB, int[] aiIp, ref CMathVector vX)
    {
      try
      {
        // Forward substitution with the unit lower factor in pivot order, then back substitution
        // with the upper factor. mA and aiIp must come from Lu, and vX must already hold iMatrix
        // entries because it is written in place. vB is only read, through aiIp.
        int iRow = 0;

        for (; iRow < iMatrix; iRow++)
        {
          int iIpinv = aiIp[iRow];
          double dData = vB[iIpinv];
          int j = 0;
          for (; j < iRow; j++)
          {
            dData = dData - mA[iIpinv, j] * vX[j];
          }
          vX[iRow] = dData;
        }

        iRow = iMatrix - 1;
        for (; iRow >= 0; iRow--)
        {
          double dData = vX[iRow];
          int iIpinv = aiIp[iRow];

          for (int j = iRow + 1; j < iMatrix; j++)
          { dData = dData - mA[iIpinv, j] * vX[j]; }

          vX[iRow] = dData / mA[iIpinv, iRow];
        }
      }
      catch
      {
        // Nothing
      }
    }

    /// <summary>
    /// 連立一次方程式を解く
    /// </summary>
    /// <param name="mA">係数行列</param>
    public static double Gauss(int iMatrix, CMathMatrix mA, CMathVector vB, ref CMathVector vX)
    {
      double dDeterminant = 0;

      try
      {
        // Solves A·x = b with Lu and then Solve, and returns the determinant. A determinant within
        // MIN_HASU of zero skips Solve and leaves vX untouched. The caller's matrix object is
        // overwritten with the LU factors.
        int[] aiIp = new int[iMatrix];

        dDeterminant = Lu(iMatrix, ref mA, ref aiIp);
        if (!CheckZero(dDeterminant))
        {
          Solve(iMatrix, mA, vB, aiIp, ref vX);
        }
      }
      catch
      {
        // Nothing
      }

      return dDeterminant;
    }

    /// <summary>
    /// 2次方程式で方程式の解を算出する
    /// </summary>
    public static int Quadeq(double dA, double dB, double dC, ref double dX1, ref double dX2)
    {
      int iResult = 0;

      try
      {
        if (!CheckZero(dA))
        {

          // Normalizes to x² + bx + c, then halves b so that the discriminant is b² − c without
          // the factor 4. For two real roots, the first root adds terms of the same sign to avoid
          // cancellation, and the second comes from x1·x2 = c. Example x² − 3x + 2: b = −1.5 and D
          // = 0.25; b ≤ 0, so x1 = 1.5 + 0.5 = 2 and x2 = 2/2 = 1, returning 2.
          dB = dB / dA;
          dC = dC / dA;

          if (dC != 0)
          {
            // x^2+2bx+c=0 　形式に変換
            dB = dB / 2;
            double dD = dB * dB - dC;

            // 解の公式
            if (dD > 0)
            {
              double dTemp;

              if (dB > 0)
              { dTemp = -dB - System.Math.Sqrt(dD); }
              else
              { dTemp = -dB + System.Math.Sqrt(dD); }

              dX1 = dTemp;  // 解の公式

              dX2 = dC / dTemp;  // 解と係数の関係式
              iResult = 2;
            }
            else if (dD < 0)       // 解の公式より:虚数
            {
              dX1 = -dB - System.Math.Sqrt(-dD);
              dX2 = -dB + System.Math.Sqrt(-dD);
              iResult = 2;
            }
            else       // 重解
            {
              // Double root: returns 1 and leaves dX2 untouched.
              dX1 = -dB;
              iResult = 1;
            }
          }
          else       // bX = -c の方程式
          {
            // With c = 0 the equation factors as x(x + b) = 0, giving −b and 0; b is not halved on
            // this path.
            dX1 = -dB;
            dX2 = 0;
            iResult = 2;
          }
        }
        else
        {
          // With a ≈ 0, solves bx + c = 0. When b is also ≈ 0, no root is reported (0), whether or
          // not c is zero.
          if (!CheckZero(dB))       // 一次方程式
          {
            dX1 = -dC / dB;
            iResult = 1;
          }
          else  // 特殊ケース
          {
            if (!CheckZero(dC))
            {
              iResult = 0;
            }
            else
            {
              iResult = 0;     // 恒等式。
            }
          }
        }
      }
      catch
      {
        iResult = 0;
      }

      return iResult;
    }

    /// <summary>
    ///   カルダノの公式
    ///  3次関数からX2を引き、 t + x^3 = a 形式に変換
    ///  x^3 = wであるwを求める
    ///  実数解がw1, w2 (w1 < w2)の2個のとき（ただし，D < 0 ⇔ a < t）
    ///  　X1 = w1 + w2、X2 = -(w1 + w2)/2
    ///  実数解がw（w1 = w2）の1個のとき（ただし，a = t）
    ///  　X1 = 2*w、X2 = -w
    ///  2重解w（w1 = w2）と実数解wr（w1 ≠ wr）の2個のとき（ただし，a < t）
    ///  　X1 = 2*w、X2 = -w
    ///  複素数解w1 ± i*w2（w1 = w2）の2個のとき（ただし，t < a）
    ///  　X1 = w + wr、X2 = -(w1 + wr)/2、X3 = +-(w1 - wr)*SQRt(3)のルート
    ///  複素数解w1 ± i*w2（w1 = w2）の2個と1重解wr（w1 ≠ wr）の3個のとき（ただし，t < a）
    ///  　X1 = (w1 + i*w2) + (w1 - i*w2)、X2 = -(w1 + i*w2)/2、X3 = (w1 - i*w2) + (w1 + i*w2)
    ///  複素数解w1 ± i*w2（w1 = w2）の2個と1重解wr（w1 = wr）の1個のとき（ただし，t = a）
    ///  　X1 = -2*w、X2 = w、X3 = w
    ///  複素数解w1 ± i*w2（w1 = w2）の2個のとき（ただし，a = t）
    ///  　X1 = w + wr、X2 = -(w1 + wr)/2、X3 = +-(w1 - wr)*SQRt(3)のルート
    ///  実数解w1, w2, w3, (w1 > w2 > w3)の3個のとき（ただし，t < a）
    ///          √( -b ) = i√b
    ///  　X1 = w + wr、X2 = -(w1 + wr)/2、X3 = +-(w1 - wr)*SQRt(3)のルート
    /// </summary>
    public static int Cardano(double dA, double dB, double dC, double dD, ref double dX1, ref double dX2, ref double dX3)
    {
      int iResult = 0;

      try
      {

        // A leading coefficient within MIN_HASU of zero is not reduced to a quadratic; the result
        // is 0 and no root is written.
        if (!CheckZero(dA))
        {
          // Substitutes x = t − B with B = b/(3a), held in dB. dP and dQ are the coefficients of
          // the depressed cubic t³ − 3pt − 2q = 0, and dA is reused for its discriminant q² − p³.
          dB = dB / (3 * dA);
          dC = dC / dA;
          dD = dD / dA;

          double dP = dB * dB - dC / 3;
          double dQ = (dB * (dC - 2 * dB * dB) - dD) / 2;
          dA = dQ * dQ - dP * dP * dP;

          // Discriminant ≈ 0: with t = ∛q, x1 = 2t − B, and the repeated root is x2 = −t − B.
          // Returns 2 and leaves dX3 untouched.
          if (CheckZero(dA))       // 3:1
          {
            dQ = CubeRoot(dQ);
            dX1 = 2 * dQ - dB;
            dX2 = -dQ - dB;
            iResult = 2;
          }
          else
          {
            double dT;

            // Discriminant > 0, one real root. u = ∛(q ± √D), with the sign of q chosen to avoid
            // cancellation, and v = p/u. x1 = u + v − B is real, and the complex pair is returned
            // as its real part in dX2 and its imaginary magnitude in dX3, with 1 as the result.
            if (dA > 0)    // 1:2
            {
              if (dQ > 0)
              {
                dT = CubeRoot(dQ + System.Math.Sqrt(dA));
              }
              else
              {
                dT = CubeRoot(dQ - System.Math.Sqrt(dA));
              }

              double dT2 = dP / dT;

              dX1 = dT + dT2 - dB;
              dX2 = -0.5 * (dT + dT2) - dB;
              dX3 = System.Math.Abs(dT - dT2) * System.Math.Sqrt(3) / 2;
              iResult = 1;
            }
            else          //       3
            {
              // Discriminant < 0, three real roots in trigonometric form: with r = √p and θ =
              // acos(q/(p·r)), the roots are 2r·cos((θ + 2kπ)/3) − B for k = 0, 1, 2. Example x³ −
              // 6x² + 11x − 6: B = −2, p = 1/3, q = 0, θ = π/2, giving 3, 1 and 2.
              dA = System.Math.Sqrt(dP);
              dT = System.Math.Acos(dQ / (dP * dA));
              dA *= 2;

              dX1 = dA * System.Math.Cos(dT / 3) - dB;
              dX2 = dA * System.Math.Cos((dT + 2 * D_PAI) / 3) - dB;
              dX3 = dA * System.Math.Cos((dT + 4 * D_PAI) / 3) - dB;
              iResult = 3;
            }
          }
        }

      }
      catch
      {
        iResult = 0;
      }

      return iResult;
    }


    /// <summary>
    /// 最小２乗法による多項式approximationで、回帰係数Aを求める。
    /// 
    /// out adAは、approximationの式の最高位の係数がadA[0]になる。
    ///    iN = 2　=>　Y = adA[0]*X^2+adA[1]*X^1+adA[2]*X^0
    ///    
    /// adX = new double[] {5,12,17,22,27}
    /// adY = new double[] {1.4,2.2,2.7,2.8,3.0}
    /// iDataCount = 5
    /// iN = 2 
    /// =>
    ///    adA = [0.002, -0.122, 1.594)]
    /// 
    /// </summary>
    /// <param name="iN">iN:approximationの次数</param>
    /// <param name="adX">adX:座標のX座標を含む配列</param>
    /// <param name="adY">adY:座標のY座標を含む配列</param>
    /// <param name="iDataCount">iDataCount:X座標、Y座標の配列の有効な個数</param>
    /// <param name="adA">adA[0]が最高位の係数が大きさに対応する</param>
    /*
     * 
     * LeastSquaresFitting2の結果と逆順で返す、以前のbusinessから流用したものの為。
     */
    public static bool LeastSquaresFitting(int iN, double[] adX, double[] adY, int iDataCount, ref double[] adA)
    {
      bool blFlag = true;

      // Runs LeastSquaresFitting2 and reverses the order, so adA[0] is the coefficient of the
      // highest power, the order CalcEquation expects. adA must hold at least iN + 1 entries.
      double[] adTemp = new double[iN + 1];


      if (LeastSquaresFitting2(iN, adX, adY, iDataCount, ref adTemp))
      {
        for (int i = 0; i < iN + 1; i++)
        {
          adA[i] = adTemp[iN - i];
        }
      }
      else
      {
        blFlag = false;
      }

      return blFlag;
    }

    /// <summary>
    /// 
    /// LeastSquaresFittingはLeastSquaresFitting2の結果と逆順で返しているので、
    /// 混乱を起こさないように新規に作り直す。
    /// 
    /// adA[0]が定数、adA[1]がXの係数、adA[2]がXの二乗の係数、adA[3]がXの三乗の係数。
    /// 
    /// </summary>
    public static bool LeastSquaresFitting2(int iN, double[] adX, double[] adY, int iDataCount, ref double[] adA)
    {
      bool blFlag = true;

      double dData;
      double dData2;
      int xi;
      int x0;
      int y0;
      int nn;
      int j;
      int k;

      CMathMatrix mA = null;     // A行列
      CMathMatrix mIA = null;    // A行列の逆行列
      CMathMatrix mVC = null;    // 結果の行列
      CMathMatrix mVX = null;    // 定数項の行列

      try
      {
        // Builds the normal equations for a degree-iN polynomial. Matrix element (r, c) is Σ
        // x^(r+c) over the first iDataCount points, with the count at (0,0), and row r of the
        // right side is Σ x^r·y. Solving them gives adA[k] as the coefficient of x^k, the order
        // CalcEquation2 expects. A line (iN = 1) through (0,1), (1,3), (2,5) has matrix [[3, 3],
        // [3, 5]] and right side [9, 13], and yields adA = {1, 2}.
        nn = iN + 1;
        // 元となる正規行列
        mA = new CMathMatrix(nn, nn);
        // 結果の行列
        mVC = new CMathMatrix(nn, 1);

        // ２．行列 Ac の要素を設定する．
        for ( x0 = 0; x0 < nn; x0++ )
        {
          for ( y0 = 0; y0 < nn; y0++ )
          {
            // Only the first iDataCount points enter the sums, so adX and adY may be longer than
            // the data.
            if (x0 == 0 && y0 == 0)
            {
              mA[0, 0] = iDataCount;
            }
            else if (x0 == 0)
            {
              dData = 0;
              xi = y0;
              for ( j = 0; j < iDataCount; j++ )
              {
                dData = dData + Power( adX[j], xi );
              }
              mA[x0, y0] = dData;
            }
            else
            {
              xi = y0 + x0;
              dData = 0;
              for ( j = 0; j < iDataCount; j++ )
              {
                dData = dData + Power( adX[j], xi );
              }
              mA[x0, y0] = dData;
            }
          }
        }

        // ３．行列 Ae の逆行列を求める．
        mIA = mA.MatrixInv( mA );
        // A null result from the inverse here, or from the product below, ends the fit with false
        // before adA is written.
        if (mIA == null)
        {
          blFlag = false;
          return blFlag;
        }

        // ４．行列 Ac の要素を設定する．
        for ( x0 = 0; x0 < nn; x0++ )
        {
          xi = x0;
          dData2 = 0;
          for ( j = 0; j < iDataCount; j++ )
          {
            dData = Power( adX[j], xi );
            dData = dData * adY[j];
            dData2 = dData2 + dData;
          }
          mVC[x0, 0] = dData2;
        }

        // ５．行列 Ae の逆行列と行列 Ac の積を行列 Co に代入する．
        mVX = mIA.MatrixMult( mIA, mVC );
        if (mVX == null)
        {
          blFlag = false;
          return blFlag;
        }

        // ６．行列 Co から求める関数の各係数 a の値を取り出す．
        for ( k = 0; k < iN + 1; k++ )
        {
          adA[k] = mVX[k, 0];
        }
      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    /// <summary>
    /// XのiDimension乗までの式数指定。配列は0から使われる。（2次式:iDimension = 2)
    /// </summary>
    public static double CalcEquation2(int iDimension, double[] adCoef, double dX)
    {
      // A dimension of 2 means three coefficients, constant first.
      return CalcEquation2(adCoef, iDimension + 1, dX);
    }

    /// <summary>
    /// Coefficients are ordered highest power first, as LeastSquaresFitting returns them: {1, 2, 3}
    /// at x = 2 gives 1·4 + 2·2 + 3 = 11. A count of zero or less gives 0.
    /// </summary>
    public static double CalcEquation(double[] adCoef, int iCoefCount, double dX)
    {
      double dResult = 0;

      // a0*pow(x, n-1) + a1*pow(x, n-2) + a2*pow(x, n-3) + ... + an

      try
      {
        if (iCoefCount > 0)
        {
          dResult = 0;
          int i;
          int k;

          k = iCoefCount - 1;
          for ( i = 0; i < iCoefCount; i++ )
          {
            dResult = dResult + (adCoef[k] * Power( dX, i ));
            k--;
          }
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// Coefficients are ordered constant first, as LeastSquaresFitting2 returns them: {1, 2, 3} at
    /// x = 2 gives 1 + 2·2 + 3·4 = 17.
    /// </summary>
    public static double CalcEquation2(double[] adCoef, int iCoefCount, double dX)
    {
      double dResult = 0;

      // a0 + a1*pow(x, 1) + a2*pow(x, 2) + a3*pow(x, 3) + ... + an

      try
      {
        if (iCoefCount > 0)
        {
          dResult = 0;
          int i;

          for ( i = 0; i < iCoefCount; i++ )
          {
            dResult = dResult + (adCoef[i] * Power( dX, i ));
          }
        }
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// 2の補数を求める
    /// </summary>
    public static byte TwosComplement(byte byData)
    {
      byte byResult = 0;

      // Negation modulo 256: 1 gives 255, 128 stays 128, and 0 stays 0.
      try
      { byResult = unchecked( (byte) (~byData + 1 & 0xFF) ); }
      catch
      { byResult = byData; }

      return byResult;
    }

    /// <summary>
    /// クーロン計算。
    /// </summary>
    public static double CalcCoulomb(double dA, double dMS)
    {
      double dResult = 0;

      // Product of the two inputs divided by 1000, so 2 and 500 give 1.
      try
      { dResult = (dA * dMS / 1000); }
      catch
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// Splits a 16-bit value into bytes: 0x1234 gives 0x12 high and 0x34 low.
    /// </summary>
    public static bool ToByte(UInt16 usData, ref byte byHigh, ref byte byLow)
    {
      bool blResult = true;

      try
      {
        byHigh = (byte) ((usData & 0xFF00) >> 8);
        byLow = (byte) (usData & 0x00FF);
      }
      catch
      {
        blResult = false;
      }

      return blResult;
    }

    public static byte HighByte(UInt16 usData)
    {
      byte byResult = 0;

      // Upper 8 bits: 0xABCD gives 0xAB.
      try
      { byResult = (byte) ((usData & 0xFF00) >> 8); }
      catch
      { byResult = 0; }

      return byResult;
    }

    public static byte LowByte(UInt16 usData)
    {
      byte byResult = 0;

      // Lower 8 bits: 0xABCD gives 0xCD.
      try
      { byResult = (byte) (usData & 0x00FF); }
      catch
      { byResult = 0; }

      return byResult;
    }


    #region "new"
    /// <summary>
    /// スプライン曲線の計算
    /// </summary>
    public static bool Spline(int iDataCount, int iCountMultiple, List<double> adSrcX, List<double> adSrcY, ref List<double> adDestX, ref List<double> adDestY)
    {
      bool blFlag = true;
      int k;
      // The three work lists are filled with zeros because SplineMakeTable2 writes them by index,
      // which requires existing elements.
      List<double> Xp = new List<double>(iDataCount);
      List<double> X = new List<double>(iDataCount);
      List<double> Y = new List<double>(iDataCount);
      int count = iDataCount * iCountMultiple;
      double t;

      try
      {
        for ( k = 0; k < iDataCount; k++ )
        {
          Xp.Add(0);
          X.Add(0);
          Y.Add(0);
        }

        // Parametric spline: SplineMakeTable2 turns the points into a chord-length parameter Xp in
        // [0, 1] and coefficient tables X and Y for x(t) and y(t). The loop samples iDataCount ×
        // iCountMultiple points at t = k/count, so t = 1 is never sampled. adDestX and adDestY
        // must already hold count elements, because they are written by index; lists that are too
        // short throw, and false is returned.
        if (SplineMakeTable2(iDataCount, adSrcX, adSrcY, ref Xp, ref X, ref Y))
        {

          for ( k = 0; k < count; k++ )
          {
            t = 1.0 / count * k;    // パスのt値を計算する

            adDestX[k] = SplineSpline(iDataCount, t, Xp, adSrcX, X);
            adDestY[k] = SplineSpline(iDataCount, t, Xp, adSrcY, Y);   // t値から補間曲面上の座標を算出
          }
        }
        else
        {
          blFlag = false;
        }
      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    /// <summary>
    /// Slices of spline locus.
    /// </summary>
    private static double SplineSpline(int iDataCount, double dT, List<double> adX, List<double> adY, List<double> adZ)
    {
      double dResult = 0;

      try
      {
        // Binary search for the first knot at or above dT, then one step back so that [ini, ini+1]
        // brackets dT; dT = 0 stays in the first interval.
        int ini = 0;
        int fin = iDataCount - 1;
        int med;

        // 2分探索
        while ( ini < fin )
        {
          med = (ini + fin) / 2;
          if (adX[med] < dT)
          {
            ini = med + 1;
          }
          else
          {
            fin = med;
          }
        }

        if (ini > 0)
        {
          ini--;
        }

        // Xとt値により、線分に按分して実空間上の座標値を計算する
        double dDS;
        double dX;
        // Evaluates the interval's cubic in nested form from dX = dT − knot, the interval width
        // dDS, the end values adY and the coefficients adZ. It returns adY[ini] at dX = 0 and
        // adY[ini + 1] at dX = dDS.
        dDS = adX[ini + 1] - adX[ini];
        dX = dT - adX[ini];
        dResult = ((((adZ[ini + 1] - adZ[ini]) * dX / dDS + (adZ[ini] * 3)) * dX + ((adY[ini + 1] - adY[ini]) / dDS - (adZ[ini] * 2 + adZ[ini + 1]) * dDS)) * dX + adY[ini]);
      }
      catch
      { dResult = 0; }

      return dResult;
    }

    /// <summary>
    /// スプライン曲線の係数計算
    /// </summary>
    /// <param name="adX">X points</param>
    /// <param name="adY">Y points</param>
    /// <param name="adZ">Z calc A points</param>
    private static bool SplineMakeTable(int iDataCount, List<double> adX, List<double> adY, ref List<double> adZ)
    {
      bool blFlag = true;
      int i;
      double t;
      double[] s = new double[iDataCount]; // Delta x
      double[] u = new double[iDataCount];

      try
      {
        for ( i = 0; i < iDataCount; i++ )
        {
          s[i] = 0;
          u[i] = 0;
        }

        // Natural spline: the end coefficients are fixed at 0, and the interior ones solve a
        // tridiagonal system whose right side is the change in slope between neighbouring
        // intervals. The first loop stores interval widths in s and slopes in u. At least three
        // points are needed, since u[2] and adX[2] are read.
        adZ[0] = 0;
        adZ[iDataCount - 1] = 0;
        for ( i = 0; i < iDataCount - 1; i++ )
        {
          s[i] = adX[i + 1] - adX[i];
          u[i + 1] = (adY[i + 1] - adY[i]) / s[i];
        }

        adZ[1] = u[2] - u[1] - s[0] * adZ[0];
        u[1] = 2 * (adX[2] - adX[0]);

        // Forward elimination: u is reused for the reduced diagonal, twice the width of two
        // neighbouring intervals minus the eliminated part, and adZ holds the reduced right side.
        for ( i = 1; i < iDataCount - 2; i++ )
        {
          t = s[i] / u[i];
          adZ[i + 1] = u[i + 2] - u[i + 1] - adZ[i] * t;
          u[i + 1] = 2 * (adX[i + 2] - adX[i]) - s[i] * t;
        }

        adZ[iDataCount - 2] = adZ[iDataCount - 2] - s[iDataCount - 2] * adZ[iDataCount - 1];
        // Back substitution from the second-to-last point down to index 1; adZ[0] and the last
        // entry stay 0.
        for ( i = iDataCount - 2; i > 0; i-- )
        {
          adZ[i] = (adZ[i] - s[i] * adZ[i + 1]) / u[i];
        }
      }
      catch
      { blFlag = false; }

      return blFlag;
    }

    #endregion

    #region "託され"
    /// <summary>
    /// 制御点列から媒介変数とspline曲線の係数を求める
    /// </summary>
    private static bool SplineMakeTable2(
      int iDataCount,
        List<double> adX,
        List<double> adY,
        ref List<double> adP,
        ref List<double> adA,
        ref List<double> adB)
    {
      bool blFlag = true;
      int i;

      try
      {
        // The parameter is the cumulative straight-line distance between successive points divided
        // by the total, so it runs from 0 to 1: points (0,0), (3,4), (6,8) give 0, 0.5, 1.
        // Repeated consecutive points add zero length. A total length of zero makes these
        // divisions produce NaN rather than throw.
        adP[0] = 0;
        for ( i = 1; i < iDataCount; i++ )
        {
          double dDeltaX = adX[i] - adX[i - 1];
          double dDeltaY = adY[i] - adY[i - 1];
          adP[i] = adP[i - 1] + System.Math.Sqrt(dDeltaX * dDeltaX + dDeltaY * dDeltaY);
        }

        for ( i = 1; i < iDataCount; i++ )
        {
          adP[i] = adP[i] / adP[iDataCount - 1];
        }

        // x(t) and y(t) get separate coefficient tables over the same parameter.
        SplineMakeTable(iDataCount, adP, adX, ref adA);
        SplineMakeTable(iDataCount, adP, adY, ref adB);
      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    public static bool Spline(int iStartIndex, int iEndIndex, double[] adSrcX, double[] adSrcY, ref double[] adDestX, ref double[] adDestY)
    {
      // Array form of the List Spline through the points iStartIndex..iEndIndex inclusive. It
      // writes adDestX.Length samples at t = k/adDestX.Length into the arrays the caller sized.
      // A range that does not fit the arrays throws inside and returns false.
      bool blFlag = true;
      int k;
      int iDataCount = iEndIndex - iStartIndex + 1;
      double t;

      try
      {
        List<double> adX = new List<double>(adSrcX).GetRange(iStartIndex, iDataCount);
        List<double> adY = new List<double>(adSrcY).GetRange(iStartIndex, iDataCount);
        // A List built from a new array starts with iDataCount zeros, so the table routines can
        // assign by index.
        List<double> adP = new List<double>(new double[iDataCount]);
        List<double> adA = new List<double>(new double[iDataCount]);
        List<double> adB = new List<double>(new double[iDataCount]);

        if (SplineMakeTable2(iDataCount, adX, adY, ref adP, ref adA, ref adB))
        {
          for ( k = 0; k < adDestX.Length; k++ )
          {
            t = 1.0 / adDestX.Length * k;    // パスのt値を計算する

            adDestX[k] = SplineSpline(iDataCount, t, adP, adX, adA);
            adDestY[k] = SplineSpline(iDataCount, t, adP, adY, adB);
          }
        }
        else
        {
          blFlag = false;
        }
      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    /// <summary>
    /// Slices of spline locus.
    /// </summary>
    private static bool SplineSpline(double dT, double[] adX, double[] adY, double[] adZ)
    {

      return true;
    }

    /// <summary>
    /// スプライン曲線の係数計算(2次元)
    /// </summary>
    private static bool SplineMakeTable(double[] dX, double[] dY, ref double[] dZ)
    {
      return true;
    }
    #endregion

    #region 移動平均
    /// <summary>
    /// 移動平均を求める
    /// 1データ毎に呼び出す物で、移動平均回数以下の場合は、データの数で求める。
    /// 
    /// </summary>
    /// <param name="dCurData">現在のデータ</param>
    /// <param name="adData">移動平均を求めるために、古いデータが入っている。</param>
    /// <param name="iMovingAverageCount">求める移動平均の回数</param>
    /// <returns>移動平均計算結果</returns>
    public static double MovingAverage(double dCurData, ref List<double> adData, int iMovingAverageCount)
    {
      double dResult = 0;
      double dSum = 0;
      int iCount = 0;

      // adData is the caller's window, updated in place on each call. Until it holds
      // iMovingAverageCount values, the new value is appended and all are averaged; after that,
      // the oldest is removed first so the window size stays constant. With a count of 3: {5, 3}
      // plus 4 gives {5, 3, 4} and 4, then 7 gives {3, 4, 7} and about 4.67.
      if (iMovingAverageCount > adData.Count)
      {
        adData.Add(dCurData);   // データを追加する。
        foreach ( double dVal in adData )
        {
          dSum = dSum + dVal;
          iCount++;
        }

        if (iCount > 0)
        {
          dResult = dSum / iCount;
        }
      }
      else
      {
        adData.RemoveAt(0);     // データを先頭から削除する
        adData.Add(dCurData);   // データを追加する。
        foreach ( double dVal in adData )
        {
          dSum = dSum + dVal;
          iCount++;
        }

        if (iCount > 0)
        {
          dResult = dSum / iCount;
        }
      }

      return dResult;
    }

    /// <summary>
    /// 移動平均を求める(iDataCount:有効データの最終index,int iSrcDataCount:配列全てのデータ数)
    /// </summary>
    public static bool MovingAverage(int iDataCount, int iMovingAverageCount, int iSrcDataCount, List<double> adSrc, ref List<double> adDest)
    {
      // iDataCount counts values from index 0, so it covers indexes 0..iDataCount−1.
      return MovingAverage(0, iDataCount - 1, iMovingAverageCount, iSrcDataCount, adSrc, ref adDest);
    }

    /// <summary>
    /// 移動平均を求める
    /// 
    /// 移動平均：iMovingAverageCount個のデータの平均を用いたデータに変換する。
    /// 
    /// 旧データから最新のデータの順番で入った配列のデータを平均を用いた配列のデータに変換する。
    /// 旧データはそのまま最終に出力するデータの先頭データ～移動平均回数-1と過程する、この処理が無いと履歴が無いと移動平均に変換できないため
    /// 
    /// 移動平均データ = 現在のデータ+最新のデータの(移動平均回数-1)分の過去データ / 移動平均回数
    /// 
    /// iStartIndexとiEndIndexは吸収する。
    /// 
    /// 
    /// adSrcにデータ
    /// 
    /// 現在														                        最新
    /// 1	   2	   3	   4	   5	   6	   7	   8	   9	   10	   11	   12	 13	14	15	16	17
    /// 5	   3	   4	   7	   6	   5	   7	   9.	   4	   6	   5	   4	 5	7	6	5	6
    /// 
    /// 
    /// 移動平均回数 = 5
    /// 
    /// 1	   2	   3	   4	   5	   6	   7	   8	   9	   10	   11	   12	 13	14	15	16	17
    /// 5	   3	   4	   7	   6	   5	   6	   6.2	 6	   5.6	4.8	   4.8	 5	5.4	5.8	5.2	6
    /// 
    /// 
    ///                                        6=(5+7+6+5+7)/5
    /// 6.2 = (7+6+5+7+9)/5
    /// 
    /// </summary>
    public static bool MovingAverage(int iStartIndex, int iEndIndex, int iMovingAverageCount, int iSrcDataCount, List<double> adSrc, ref List<double> adDest)
    {
      bool blFlag = true;

      int i, i2, iCount, iCount2, iIndex;
      double dSum = 0;
      bool blFlag2 = false;

      try
      {
        // iSrcDataCount is capped at the list length, and adDest is rebuilt below with that many
        // entries.
        if (adSrc.Count < iSrcDataCount)
        {
          // 配列数が合わない場合は、配列数に合わせる
          iSrcDataCount = adSrc.Count;
        }

        // A negative start or end selects the whole list. A start greater than the end selects
        // reverse mode, which walks downward from the start to the end with windows extending
        // toward higher indexes. Both ends are then clamped into 0..iSrcDataCount−1.
        if (iStartIndex < 0 || iEndIndex < 0)
        {
          iStartIndex = 0;
          iEndIndex = iSrcDataCount - 1;    // 配列数は「- 1」が必要
        }

        if (iStartIndex > iEndIndex)
        {
          blFlag2 = true;    // 配列のデータを逆にソートし直さないといけない
        }

        if (iStartIndex < 0)
        {
          iStartIndex = 0;
        }

        if (iEndIndex < 0)
        {
          iEndIndex = 0;
        }

        if (iStartIndex >= iSrcDataCount)
        {
          iStartIndex = iSrcDataCount - 1;    // 配列数は「- 1」が必要
        }

        if (iEndIndex >= iSrcDataCount)
        {
          iEndIndex = iSrcDataCount - 1;    // 配列数は「- 1」が必要
        }

        iCount = System.Math.Abs( iEndIndex - iStartIndex + 1 );

        // Initialize
        adDest.Clear();
        // adDest is cleared and refilled with zeros so that every index can be assigned below.
        for ( i = 0; i < iSrcDataCount; i++ )
        {
          adDest.Add(0);
        }

        // Positions before the range (after it, in reverse mode) get the source values unchanged.
        if (iStartIndex > 0)
        {
          // 移動平均回数以下データは旧データを使う
          if (!blFlag2)
          {
            for ( i = 0; i < iStartIndex; i++ )
            {
              // 正序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }
          }
          else
          {
            for ( i = iStartIndex + 1; i < iSrcDataCount; i++ )
            {
              // 逆序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }

          }
        }

        if (iCount > 0)
        {
          if (iMovingAverageCount > 1)
          {
            // 移動平均回数以下データは旧データの平均値を使う
            iIndex = 0;
            if (!blFlag2)
            {
              // Trailing window: each position averages its own value and up to
              // iMovingAverageCount − 1 earlier ones, never reaching before iStartIndex, so the
              // first positions of the range use shorter windows. With a count of 3 over {5, 3, 4,
              // 7} from index 0: 5, 4, 4, then (3 + 4 + 7)/3 ≈ 4.67.
              for ( i = iStartIndex; i <= iEndIndex; i++ )
              {
                // 正序:後方抄録移動平均
                if (iMovingAverageCount - 1 > iIndex)
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 <= iIndex; i2++ )
                  {
                    dSum = dSum + adSrc[i - i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }
                else
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 < iMovingAverageCount; i2++ )
                  {
                    dSum = dSum + adSrc[i - i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }

                adDest[i] = dSum;
                iIndex++;
              }
            }
            else
            {
              // Mirror image for reverse mode: each window reaches upward from i but never past
              // iStartIndex.
              for ( i = iStartIndex; i >= iEndIndex; i-- )
              {
                // 逆序:後方抄録移動平均
                if (iMovingAverageCount - 1 > iIndex)
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 <= iIndex; i2++ )
                  {
                    dSum = dSum + adSrc[i + i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }
                else
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 < iMovingAverageCount; i2++ )
                  {
                    dSum = dSum + adSrc[i + i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }

                adDest[i] = dSum;
                iIndex++;
              }
            }
          }
          else
          {
            // 移動平均回数以下は、データはそのまま
            for ( i = iStartIndex; i <= iEndIndex; i++ )
            {
              // With a count of 1 or less, the values in the range are copied unchanged.
              adDest[i] = adSrc[i];
            }
          }
        }

        // Positions after the range (before it, in reverse mode) get the source values unchanged.
        if (iEndIndex < (adSrc.Count - 1))
        {
          // 移動平均回数以下データは旧データを使う
          if (!blFlag2)
          {
            for ( i = iEndIndex + 1; i < iSrcDataCount; i++ )
            {
              // 正序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }
          }
          else
          {
            for ( i = 0; i < iEndIndex; i++ )
            {
              // 逆序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }

          }
        }


      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    public static bool MovingAverage(int iDataCount, int iMovingAverageCount, int iSrcDataCount, double[] adSrc, ref double[] adDest)
    {
      // Array form of the wrapper; the range is 0..iDataCount−1.
      return MovingAverage(0, iDataCount - 1, iMovingAverageCount, iSrcDataCount, adSrc, ref adDest);
    }

    public static bool MovingAverage(int iStartIndex, int iEndIndex, int iMovingAverageCount, int iSrcDataCount, double[] adSrc, ref double[] adDest)
    {
      bool blFlag = true;

      int i, i2, iCount, iCount2, iIndex;
      double dSum = 0;
      bool blFlag2 = false;

      try
      {
        // Same algorithm as the List overload. adDest is never reallocated here and is written by
        // index, so the caller must supply it with at least iSrcDataCount elements.
        if (adSrc.Length < iSrcDataCount)
        {
          // 配列数が合わない場合は、配列数に合わせる
          iSrcDataCount = adSrc.Length;
        }

        if (iStartIndex < 0 || iEndIndex < 0)
        {
          iStartIndex = 0;
          iEndIndex = iSrcDataCount - 1;    // 配列数は「- 1」が必要
        }

        if (iStartIndex > iEndIndex)
        {
          blFlag2 = true;    // 配列のデータを逆にソートし直さないといけない
        }

        if (iStartIndex < 0)
        {
          iStartIndex = 0;
        }

        if (iEndIndex < 0)
        {
          iEndIndex = 0;
        }

        if (iStartIndex >= iSrcDataCount)
        {
          iStartIndex = iSrcDataCount - 1;    // 配列数は「- 1」が必要
        }

        if (iEndIndex >= iSrcDataCount)
        {
          iEndIndex = iSrcDataCount - 1;    // 配列数は「- 1」が必要
        }

        iCount = System.Math.Abs( iEndIndex - iStartIndex + 1 );

        // Initialize
        adDest.Initialize();

        if (iStartIndex > 0)
        {
          // 移動平均回数以下データは旧データを使う
          if (!blFlag2)
          {
            for ( i = 0; i < iStartIndex; i++ )
            {
              // 正序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }
          }
          else
          {
            for ( i = iStartIndex + 1; i < iSrcDataCount; i++ )
            {
              // 逆序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }

          }
        }

        if (iCount > 0)
        {
          if (iMovingAverageCount > 1)
          {
            // 移動平均回数以下データは旧データの平均値を使う
            iIndex = 0;
            if (!blFlag2)
            {
              for ( i = iStartIndex; i <= iEndIndex; i++ )
              {
                // 正序:後方抄録移動平均
                if (iMovingAverageCount - 1 > iIndex)
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 <= iIndex; i2++ )
                  {
                    dSum = dSum + adSrc[i - i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }
                else
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 < iMovingAverageCount; i2++ )
                  {
                    dSum = dSum + adSrc[i - i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }

                adDest[i] = dSum;
                iIndex++;
              }
            }
            else
            {
              for ( i = iStartIndex; i >= iEndIndex; i-- )
              {
                // 逆序:後方抄録移動平均
                if (iMovingAverageCount - 1 > iIndex)
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 <= iIndex; i2++ )
                  {
                    dSum = dSum + adSrc[i + i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }
                else
                {
                  iCount2 = 0;
                  dSum = 0;
                  for ( i2 = 0; i2 < iMovingAverageCount; i2++ )
                  {
                    dSum = dSum + adSrc[i + i2];
                    iCount2++;
                  }

                  dSum = dSum / iCount2;
                }

                adDest[i] = dSum;
                iIndex++;
              }
            }
          }
          else
          {
            // 移動平均回数以下は、データはそのまま
            for ( i = iStartIndex; i <= iEndIndex; i++ )
            {
              adDest[i] = adSrc[i];
            }
          }
        }

        if (iEndIndex < (adSrc.Length - 1))
        {
          // 移動平均回数以下データは旧データを使う
          if (!blFlag2)
          {
            for ( i = iEndIndex + 1; i < iSrcDataCount; i++ )
            {
              // 正序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }
          }
          else
          {
            for ( i = 0; i < iEndIndex; i++ )
            {
              // 逆序:後方抄録移動平均
              adDest[i] = adSrc[i];
            }

          }
        }


      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    /// <summary>
    /// 指数移動平均を求める。
    /// 
    /// 移動平均回数以下のデータ～初期は以前のデータの平均を求める。
    /// 
    /// ３以下 = 以前のデータの平均を求める
    /// 
    /// weight = 2 / ( 移動平均回数+ 1 )
    /// 1データ目 N = 1
    /// 指数移動平均 = 計算結果 : < weight * N + (1- weight) * 前回データの計算結果
    /// </summary>
    public static bool ExponentialMovingAverage(int iDataCount, int iMovingAverageCount, List<double> adSrc, ref List<double> adDest)
    {
      // Smoothed series. The first count-1 outputs are cumulative means. After that, each output
      // blends the mean of the previous count-1 inputs, which excludes the current one, with the
      // last output using weight 2/(count+1). Example: count 3 on {5,3,…} gives 5, 4, then 1/2·4 +
      // 1/2·4 = 4.
      bool blFlag = true;

      int i, i2;
      int iCount;
      double dSum;
      double dWeight, dBuff;

      dWeight = 0;
      dBuff = 0;

      try
      {
        if (iDataCount > 0)
        {
          // With a count of 1 or less, every element of adSrc is copied, regardless of iDataCount.
          if (iMovingAverageCount > 1)
          {
            adDest.Clear();
            for ( i = 0; i < iDataCount; i++ )
            {
              if (iMovingAverageCount - 1 > i)
              {
                // 移動平均回数以下のデータ～初期は以前のデータの平均を求める
                iCount = 0;
                dSum = 0;
                for ( i2 = 0; i2 <= i; i2++ )
                {
                  dSum = dSum + adSrc[i2];
                  iCount++;
                }

                dSum = dSum / iCount;
                dBuff = dSum;
              }
              else
              {
                // iMovingAverageCountから後は計算式で計算
                dWeight = 2.0 / (iMovingAverageCount + 1);
                iCount = 0;
                dSum = 0;
                for ( i2 = 1; i2 < iMovingAverageCount; i2++ )
                {
                  dSum = dSum + adSrc[i - i2];
                  iCount++;
                }

                dSum = dSum / iCount;
                dSum = (dWeight * dSum) + (1.0 - dWeight) * dBuff;
                dBuff = dSum;
              }

              adDest.Add(dSum);
            }
          }
          else
          {
            // 移動平均回数以下は、オリジナルのデータ
            adDest.Clear();
            adDest.AddRange(adSrc);
          }
        }
      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }

    /// <summary>
    /// 指数移動平均を求める。
    /// 
    /// 移動平均回数以下のデータ～初期は以前のデータの平均を求める。
    /// 
    /// ３以下 = 以前のデータの平均を求める
    /// 
    /// weight = 2 / ( 移動平均回数+ 1 )
    /// 1データ目 N = 1
    /// 指数移動平均 = 計算結果 : < weight * N + (1- weight) * 前回データの計算結果
    /// </summary>
    public static bool ExponentialMovingAverage(int iDataCount, int iMovingAverageCount, double[] adSrc, ref double[] adDest)
    {
      bool blFlag = true;

      int i, i2;
      int iCount;
      double dSum;
      double dWeight, dBuff;

      dWeight = 0;
      dBuff = 0;

      try
      {
        if (iDataCount > 0)
        {
          if (iMovingAverageCount > 1)
          {
            // A fresh array replaces whatever adDest referred to. With a count of 2 on {5, 3, 4}:
            // 5, then 2/3·5 + 1/3·5 = 5, then 2/3·3 + 1/3·5 ≈ 3.67.
            adDest = new double[iDataCount];
            for ( i = 0; i < iDataCount; i++ )
            {
              if (iMovingAverageCount - 1 > i)
              {
                // 移動平均回数以下のデータ～初期は以前のデータの平均を求める
                iCount = 0;
                dSum = 0;
                for ( i2 = 0; i2 <= i; i2++ )
                {
                  dSum = dSum + adSrc[i2];
                  iCount++;
                }

                dSum = dSum / iCount;
                dBuff = dSum;
              }
              else
              {
                // iMovingAverageCountから後は計算式で計算
                dWeight = 2.0 / (iMovingAverageCount + 1);
                iCount = 0;
                dSum = 0;
                for ( i2 = 1; i2 < iMovingAverageCount; i2++ )
                {
                  dSum = dSum + adSrc[i - i2];
                  iCount++;
                }

                dSum = dSum / iCount;
                dSum = (dWeight * dSum) + (1.0 - dWeight) * dBuff;
                dBuff = dSum;
              }

              adDest[i] = dSum;
            }
          }
          else
          {
            // 移動平均回数以下は、オリジナルのデータ
            adDest = new double[iDataCount];
            // CopyTo throws when adSrc is longer than iDataCount, and the catch reports that as
            // false. A shorter adSrc leaves zeros at the end.
            adSrc.CopyTo(adDest, 0);
          }
        }
      }
      catch
      {
        blFlag = false;
      }

      return blFlag;
    }
    #endregion
    #endregion

    private void Readme()
    {
      string Reader = "誰かさんへのメッセージ";
      string GameWinner = "逆コンパイルなどをしてこのメッセージが見える人へ。";
      string FirstRunner = "SDJプログラムは、難読化等をしていないため、中身が丸わかりです。";
      string SecondRunner = "大したことをしていないので、参考にはならないとは思うのですが、変な改造をしないでください。";
      string ThirdRunner = "バグを見つけられた方は「対処方法を明示して」当方に連絡していただけると幸いです。";

      if (Reader == GameWinner)
      {
        Reader = "警告対策";
      }

      if (FirstRunner == SecondRunner)
      {
        Reader = "警告対策";
      }

      if (Reader == ThirdRunner)
      {
        Reader = "警告対策";
      }
    }
  }
}
