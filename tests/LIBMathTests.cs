/*
 * Tests the static LIBMath helpers: text parsing, tolerances, powers and factorials, series
 * arctangent, angles, array statistics, decimal exponential and roots, rectangle and segment
 * geometry, rounding, linear and polynomial solvers, bytes, splines and moving averages. Many
 * helpers come in double and decimal, ref and returning, or list and array pairs, and the tests
 * check that the members of each pair agree.
 */
using System;
using System.Collections.Generic;
using nsLorsaVio;
using Xunit;

namespace nsLorsaVio.Tests
{
  public class LIBMathTests
  {
    [Fact]
    public void TextToNumberChecks()
    {
      double dValue = 5;
      Assert.True(LIBMath.CheckNumber("3.25", ref dValue));
      Assert.Equal(3.25, dValue);
      // On failure the output is overwritten with 0; dValue was 3.25 before this call.
      Assert.False(LIBMath.CheckNumber("", ref dValue));
      Assert.Equal(0, dValue);

      int iValue = 0;
      Assert.True(LIBMath.CheckNumber("-7", ref iValue));
      Assert.Equal(-7, iValue);
      // A fractional text is accepted for int and rounds 12.6 up to 13.
      Assert.True(LIBMath.CheckNumber("12.6", ref iValue));
      Assert.Equal(13, iValue);
      Assert.False(LIBMath.CheckNumber("abc", ref iValue));

      uint uiValue = 0;
      Assert.True(LIBMath.CheckNumber("42", ref uiValue));
      Assert.Equal(42u, uiValue);
      Assert.False(LIBMath.CheckNumber("-1", ref uiValue));
      // Hex digits are read without a prefix: ff gives 255.
      Assert.True(LIBMath.CheckNumberHex("ff", ref uiValue));
      Assert.Equal(255u, uiValue);
      Assert.False(LIBMath.CheckNumberHex("xyz", ref uiValue));

      bool blValue = false;
      Assert.True(LIBMath.CheckBoolean("TRUE", ref blValue));
      Assert.True(blValue);
      Assert.False(LIBMath.CheckBoolean("yes", ref blValue));
      Assert.False(LIBMath.CheckBoolean(null, ref blValue));

      // Formatted with 0.00, the value 0.001 shows as 0.00; this call is expected to fail, while
      // 0.05 passes.
      Assert.True(LIBMath.CheckValueValid(0.05, "0.00"));
      Assert.False(LIBMath.CheckValueValid(0.001, "0.00"));
    }

    [Fact]
    public void ToleranceSwapAndChoice()
    {
      // The zero threshold lies between 1E-11 and 1E-10. For CheckSame, a difference of 1E-12
      // counts as equal and 0.001 does not.
      Assert.True(LIBMath.CheckZero(1E-11));
      Assert.False(LIBMath.CheckZero(1E-10));
      Assert.True(LIBMath.CheckSame(1, 1 + 1E-12));
      Assert.False(LIBMath.CheckSame(1, 1.001));

      int iA = 1;
      int iB = 2;
      LIBMath.Swap(ref iA, ref iB);
      Assert.Equal(2, iA);
      Assert.Equal(1, iB);

      bool blResult = true;
      // CSIIF returns its second argument when the condition is true and its third when it is
      // false. The ref overload is expected to set blResult to false here.
      Assert.Equal("a", LIBMath.CSIIF(true, "a", "b"));
      Assert.Equal(2, LIBMath.CSIIF(false, 1, 2, ref blResult));
      Assert.False(blResult);
    }

    [Fact]
    public void PowersAndFactorials()
    {
      double dValue = 7;
      Assert.True(LIBMath.Power(2.0, 0.5, ref dValue));
      Assert.Equal(Math.Sqrt(2), dValue, 12);
      // A negative base is accepted with the integral exponent 3, giving −8.
      Assert.True(LIBMath.Power(-2.0, 3.0, ref dValue));
      Assert.Equal(-8, dValue);
      Assert.True(LIBMath.Power(0.0, 0.5, ref dValue));
      Assert.Equal(0, dValue);
      // A negative base with a fractional exponent, or a zero base with a negative exponent,
      // returns false and leaves dValue at 7.
      dValue = 7;
      Assert.False(LIBMath.Power(-8.0, 0.5, ref dValue));
      Assert.False(LIBMath.Power(-8.0, -0.5, ref dValue));
      Assert.False(LIBMath.Power(0.0, -0.5, ref dValue));
      Assert.Equal(7, dValue);
      // The returning form gives 0 where the ref form would fail. For the integer exponent,
      // 0.01^−6 = 1E12 (checked within 1.0), and 0 with exponent −2 is expected to give 1.
      Assert.Equal(0, LIBMath.Power(-8.0, 0.5));
      Assert.Equal(0.25, LIBMath.Power(2.0, -2));
      Assert.Equal(1E12, LIBMath.Power(0.01, -6), 1.0);
      Assert.Equal(1, LIBMath.Power(0.0, -2));

      Assert.Equal(1024M, LIBMath.Power(2M, 10M));
      Assert.Equal(0.25M, LIBMath.Power(2M, -2M));
      // For exponent 2.5M the expected result is 8M, the same as for exponent 3.
      Assert.Equal(8M, LIBMath.Power(2M, 2.5M));
      Assert.Equal(0M, LIBMath.Power(0M, -1M));

      double dFact = 0;
      Assert.True(LIBMath.Fact(5, ref dFact));
      Assert.Equal(120, dFact);
      // The sign is carried for a negative argument: −4 gives −24.
      Assert.True(LIBMath.Fact(-4, ref dFact));
      Assert.Equal(-24, dFact);
      decimal dcFact = 0;
      Assert.True(LIBMath.Fact(0, ref dcFact));
      Assert.Equal(1M, dcFact);
      Assert.True(LIBMath.Fact(10, ref dcFact));
      Assert.Equal(3628800M, dcFact);
      // 30! is about 2.65E32, which is beyond decimal's maximum of about 7.9E28, so the call
      // reports false.
      Assert.False(LIBMath.Fact(30, ref dcFact));
    }

    [Fact]
    public void ArctangentBySeries()
    {
      // The arguments cover both signs, values inside and outside |x| < 1, and the ±1 boundary.
      double[] adArgs = { -5, -0.5, 0.5, 3, 1, -1 };
      foreach (double dArg in adArgs)
      {
        double dValue = 0;
        Assert.True(LIBMath.Atan(dArg, ref dValue));
        Assert.Equal(Math.Atan(dArg), dValue, 12);
        Assert.Equal(Math.Atan(dArg), LIBMath.Atan(dArg), 12);
        decimal dcValue = 0;
        Assert.True(LIBMath.Atan((decimal) dArg, ref dcValue));
        Assert.Equal((decimal) Math.Atan(dArg), dcValue, 14);
        Assert.Equal((decimal) Math.Atan(dArg), LIBMath.Atan((decimal) dArg), 14);
      }
      Assert.Equal(-0.4636476090008061, LIBMath.Atan(-0.5), 15);
    }

    [Fact]
    public void Angles()
    {
      // Angles are brought into [0, 360): 725 − 720 = 5, −30 becomes 330, and 360 becomes 0.
      Assert.Equal(5, LIBMath.AdjustDegree(725.0));
      Assert.Equal(330, LIBMath.AdjustDegree(-30.0));
      Assert.Equal(0M, LIBMath.AdjustDegree(360M));
      Assert.Equal(1.5 * Math.PI, LIBMath.AdjustRadian(-0.5 * Math.PI), 12);
      Assert.Equal(0, LIBMath.AdjustRadian(2 * Math.PI));
      Assert.Equal(0M, LIBMath.AdjustRadian(6.2831853071795864769252867666M));
      // −5.2831853… equals 1 − 2π, so it normalises to 1.
      Assert.Equal(1M, LIBMath.AdjustRadian(-5.2831853071795864769252867666M));

      Assert.Equal(Math.PI, LIBMath.DegreeToRaidan(180.0), 12);
      // Converting −90 degrees gives 1.5π rather than −π/2, so the result is normalised into [0,
      // 2π). In the same way, −π/2 converts to 270.
      Assert.Equal(1.5M * LIBMath.DC_PAI, LIBMath.DegreeToRaidan(-90M), 25);
      Assert.Equal(180, LIBMath.RaidanToDegree(Math.PI), 12);
      Assert.Equal(270M, LIBMath.RaidanToDegree(-LIBMath.DC_PAI / 2), 25);

      // The arguments are (x, y): (0, −1) points straight down and gives 1.5π.
      Assert.Equal(1.5 * Math.PI, LIBMath.CalcAngle(0, -1), 12);
      Assert.Equal(0.25 * Math.PI, LIBMath.CalcAngle(1, 1), 12);
      // Points (0,0), (1,0), (1,1) give 1.5π, and the collinear points (0,0), (1,0), (2,0) give π.
      Assert.Equal(1.5 * Math.PI, LIBMath.CalcKyokaku(0, 0, 1, 0, 1, 1), 12);
      Assert.Equal(Math.PI, LIBMath.CalcKyokaku(0, 0, 1, 0, 2, 0), 12);
    }

    [Fact]
    public void ArrayStatistics()
    {
      double[] adData = { 1, 2, 3, 4, 5 };
      uint[] auiData = { 1, 2, 3, 4, 5 };
      bool[] ablValid = { true, false, true, true, true };
      bool[] ablNone = null;

      int iStart = 3;
      int iEnd = 1;
      // A reversed range (3, 1) is swapped into (1, 3) and accepted. An end of 5 on five elements,
      // or an end of −1, is rejected.
      Assert.True(LIBMath.CheckArrayParameter(ref adData, ref iStart, ref iEnd));
      Assert.Equal(1, iStart);
      Assert.Equal(3, iEnd);
      iEnd = 5;
      Assert.False(LIBMath.CheckArrayParameter(ref auiData, ref iStart, ref iEnd));
      iEnd = -1;
      Assert.False(LIBMath.CheckArrayParameter(ref ablValid, ref iStart, ref iEnd));

      // The count is 3 with the mask and 4 without it. The masked sum 8 and average 8/3 correspond
      // to the values 1, 3 and 4.
      Assert.Equal(3, LIBMath.CountValidDataArray(ref adData, ref ablValid, 0, 4, 1, 4));
      Assert.Equal(4, LIBMath.CountValidDataArray(ref adData, ref ablNone, 0, 4, 1, 4));
      Assert.True(LIBMath.CheckValidDataArray(2, ref adData, ref ablValid, 0, 4, 1, 4));
      Assert.False(LIBMath.CheckValidDataArray(1, ref adData, ref ablValid, 0, 4, 1, 4));
      Assert.False(LIBMath.CheckValidDataArray(4, ref adData, ref ablValid, 0, 4, 1, 4));

      Assert.Equal(15, LIBMath.CalcSum(ref adData));
      // 2 + 3 + 4 = 9, so both ends are inclusive. An end of 9 is beyond the array and gives 0.
      Assert.Equal(9, LIBMath.CalcSum(ref adData, 1, 3));
      Assert.Equal(8, LIBMath.CalcSum(ref adData, ref ablValid, 0, 4, 1, 4));
      Assert.Equal(0, LIBMath.CalcSum(ref adData, 0, 9));
      Assert.Equal(3, LIBMath.CalcAverage(ref adData));
      Assert.Equal(8.0 / 3, LIBMath.CalcAverage(ref adData, ref ablValid, 0, 4, 1, 4), 12);

      double dMin = 0, dMax = 0, dAverage = 0;
      // The first three values give min 1, max 3 and average 2. The masked form expects 3, 4 and
      // 3.5.
      Assert.True(LIBMath.CalcMinMaxAverage(ref adData, 3, ref dMin, ref dMax, ref dAverage));
      Assert.Equal(new double[] { 1, 3, 2 }, new double[] { dMin, dMax, dAverage });
      Assert.True(LIBMath.CalcMinMaxAverage(ref adData, ref ablValid, 0, 4, 2, 4, ref dMin, ref dMax, ref dAverage));
      Assert.Equal(new double[] { 3, 4, 3.5 }, new double[] { dMin, dMax, dAverage });
      Assert.False(LIBMath.CalcMinMaxAverage(ref adData, 2, 7, ref dMin, ref dMax, ref dAverage));

      // The divisor is n − 1. For 1, 2, 3 the mean is 2 and the squared deviations sum to 2, and
      // 2/2 = 1. For all five values, 10/4 = 2.5.
      Assert.Equal(1, LIBMath.CalcDispersion(ref adData, 0, 2), 12);
      Assert.Equal(2.5, LIBMath.CalcDispersion(ref adData), 12);
      Assert.Equal(0, LIBMath.CalcDispersion(ref adData, ref ablValid, 0, 1, 0, 10));

      double dExpected = Math.Sqrt(2.5);
      Assert.Equal(dExpected, LIBMath.CalcStandardDeviation(ref adData), 12);
      Assert.Equal(dExpected, LIBMath.CalcStandardDeviation(ref auiData), 12);
      // A count of 9, past the five elements, still gives √2.5. Range (3, 1) covers 2, 3, 4, whose
      // deviation is 1, and a one-element range gives 0.
      Assert.Equal(dExpected, LIBMath.CalcStandardDeviation(ref auiData, 9), 12);
      Assert.Equal(1, LIBMath.CalcStandardDeviation(ref auiData, 3, 1), 12);
      Assert.Equal(1, LIBMath.CalcStandardDeviation(ref adData, 3), 12);
      Assert.Equal(0, LIBMath.CalcStandardDeviation(ref auiData, 2, 2));
    }

    [Fact]
    public void DecimalExponential()
    {
      // dcexp and dcexp1 must both reach e and e^−2 to 18 places.
      Assert.Equal(LIBMath.DC_E, LIBMath.dcexp(1M), 18);
      Assert.Equal(LIBMath.DC_E, LIBMath.dcexp1(1M), 18);
      Assert.Equal(0.1353352832366126918939994950M, LIBMath.dcexp(-2M), 18);
      Assert.Equal(0.1353352832366126918939994950M, LIBMath.dcexp1(-2M), 18);
      // The two-argument form is expected to give 3·2^5 = 96 and 3·2^−1 = 1.5.
      Assert.Equal(96M, LIBMath.dcexp(3M, 5));
      Assert.Equal(1.5M, LIBMath.dcexp(3M, -1));
    }

    [Fact]
    public void Roots()
    {
      Assert.Equal(1.4142135623730950488016887242M, LIBMath.SQRT(2M), 25);
      // Both 0 and a negative input return −1, so −1 marks a refused input and is not a square
      // root.
      Assert.Equal(-1M, LIBMath.SQRT(0M));
      Assert.Equal(-1M, LIBMath.SQRT(-4M));

      Assert.Equal(3, LIBMath.CubeRoot(27), 9);
      Assert.Equal(-2, LIBMath.CubeRoot(-8), 9);
      Assert.Equal(0.5, LIBMath.CubeRoot(0.125), 9);
      Assert.Equal(0, LIBMath.CubeRoot(0));
    }

    [Fact]
    public void Rectangles()
    {
      // The corners may be given in either order, and points on the edge count as inside.
      Assert.True(LIBMath.CheckAreaPos(5, 5, 10, 10, 0, 0));
      Assert.True(LIBMath.CheckAreaPos(10, 5, 0, 0, 10, 10));
      Assert.False(LIBMath.CheckAreaPos(11, 5, 0, 0, 10, 10));

      Assert.Equal(0, LIBMath.CheckRectangleArea(10, 10, 0, 0, 10, 10));
      // The result is a bit set of eRectangleSide values. Here y = 20, above the larger y, is
      // flagged BOTTOM, and y = −1 is flagged TOP.
      Assert.Equal((int) (LIBMath.eRectangleSide.LEFT | LIBMath.eRectangleSide.BOTTOM), LIBMath.CheckRectangleArea(-1, 20, 10, 10, 0, 0));
      Assert.Equal((int) (LIBMath.eRectangleSide.RIGHT | LIBMath.eRectangleSide.TOP), LIBMath.CheckRectangleArea(11, -1, 0, 0, 10, 10));

      // Rectangles that share only the corner (2, 2) count as overlapping.
      Assert.True(LIBMath.CheckRectangleOverlap(2, 2, 0, 0, 2, 2, 3, 3));
      Assert.False(LIBMath.CheckRectangleOverlap(0, 0, 1, 1, 2, 2, 3, 3));
    }

    [Fact]
    public void Segments()
    {
      Assert.True(LIBMath.CheckLineOverlap(0, 0, 4, 4, 2, 2));
      Assert.False(LIBMath.CheckLineOverlap(0, 0, 4, 4, 2, 3));
      // (5, 5) lies on the line through the segment but past its end. The vertical segment is
      // tested separately.
      Assert.False(LIBMath.CheckLineOverlap(0, 0, 4, 4, 5, 5));
      Assert.True(LIBMath.CheckLineOverlap(0, 0, 0, 4, 0, 2));
      Assert.False(LIBMath.CheckLineOverlap(0, 0, 0, 4, 0, 5));

      double dX = 0;
      double dY = 0;
      Assert.True(LIBMath.CalcIntersectionPoint(0, 0, 4, 4, 0, 4, 4, 0, ref dX, ref dY));
      Assert.Equal(2, dX, 9);
      Assert.Equal(2, dY, 9);
      // The short segment stops before the crossing, so the call returns false and dX keeps 2 from
      // the previous call.
      Assert.False(LIBMath.CalcIntersectionPoint(0, 0, 1, 1, 0, 4, 4, 0, ref dX, ref dY));
      Assert.Equal(2, dX, 9);
      Assert.False(LIBMath.CalcIntersectionPoint(0, 0, 4, 4, 0, 1, 4, 5, ref dX, ref dY));

      double dPX1 = 0, dPY1 = 0, dPX2 = 0, dPY2 = 0;
      Assert.True(LIBMath.CalcClippingPointLine(1, 1, 5, 6, 0, 0, 10, 10, ref dPX1, ref dPY1, ref dPX2, ref dPY2));
      Assert.Equal(new double[] { 1, 1, 5, 6 }, new double[] { dPX1, dPY1, dPX2, dPY2 });
      // A horizontal segment crossing both sides is cut to x = 0 and x = 10, and the vertical case
      // keeps the start point first. A segment wholly outside reports false and sets the outputs
      // to double.MaxValue.
      Assert.True(LIBMath.CalcClippingPointLine(-5, 5, 15, 5, 0, 0, 10, 10, ref dPX1, ref dPY1, ref dPX2, ref dPY2));
      Assert.Equal(new double[] { 0, 5, 10, 5 }, new double[] { dPX1, dPY1, dPX2, dPY2 });
      Assert.True(LIBMath.CalcClippingPointLine(5, 5, 15, 5, 0, 0, 10, 10, ref dPX1, ref dPY1, ref dPX2, ref dPY2));
      Assert.Equal(new double[] { 5, 5, 10, 5 }, new double[] { dPX1, dPY1, dPX2, dPY2 });
      Assert.True(LIBMath.CalcClippingPointLine(5, 15, 5, 5, 0, 0, 10, 10, ref dPX1, ref dPY1, ref dPX2, ref dPY2));
      Assert.Equal(new double[] { 5, 10, 5, 5 }, new double[] { dPX1, dPY1, dPX2, dPY2 });
      Assert.False(LIBMath.CalcClippingPointLine(20, 20, 30, 30, 0, 0, 10, 10, ref dPX1, ref dPY1, ref dPX2, ref dPY2));
      Assert.Equal(double.MaxValue, dPX1);
    }

    [Fact]
    public void Rounding()
    {
      // SHISHAGONYU treats signs symmetrically: 2.345 gives 2.35 and −2.345 gives −2.35.
      Assert.Equal(2.35, LIBMath.HasuSyori(2.345, 2, LIBMath.EHASUSYORI.SHISHAGONYU), 12);
      Assert.Equal(-2.35, LIBMath.HasuSyori(-2.345, 2, LIBMath.EHASUSYORI.SHISHAGONYU), 12);
      Assert.Equal(2.34, LIBMath.HasuSyori(2.349, 2, LIBMath.EHASUSYORI.KIRISUTE), 12);
      Assert.Equal(2.35, LIBMath.HasuSyori(2.341, 2, LIBMath.EHASUSYORI.KIRIAGE), 12);
      // KIRIAGE raises 2.05 to 3, but leaves a value that already has the requested digits, such
      // as 2.34, unchanged.
      Assert.Equal(3, LIBMath.HasuSyori(2.05, 0, LIBMath.EHASUSYORI.KIRIAGE));
      Assert.Equal(2.34, LIBMath.HasuSyori(2.34, 2, LIBMath.EHASUSYORI.KIRIAGE), 12);
      // The pattern sets the number of digits: 0.000 keeps three. An empty pattern is expected to
      // return 2.5 as it was.
      Assert.Equal(1.235, LIBMath.HasuSyori(1.23456, "0.000", LIBMath.EHASUSYORI.SHISHAGONYU), 12);
      Assert.Equal(3, LIBMath.HasuSyori(2.5, "0", LIBMath.EHASUSYORI.SHISHAGONYU));
      Assert.Equal(2.5, LIBMath.HasuSyori(2.5, "", LIBMath.EHASUSYORI.SHISHAGONYU));
      // The string form keeps trailing zeros up to the requested digit count.
      Assert.Equal("1.50", LIBMath.HasuSyoriS(1.5, 2, LIBMath.EHASUSYORI.KIRISUTE));
      Assert.Equal("2.3", LIBMath.HasuSyoriS(2.345, "0.0", LIBMath.EHASUSYORI.SHISHAGONYU));

      double dInteger = 0;
      // Both parts keep the sign: −2.7 splits into −2 and −0.7.
      Assert.Equal(-0.7, LIBMath.Modf(-2.7, ref dInteger), 12);
      Assert.Equal(-2, dInteger);

      // Halves go away from zero. 3E10 is beyond int range and gives 0, and −1 gives 0 as a uint.
      Assert.Equal(3, LIBMath.ToInt32(2.5));
      Assert.Equal(-3, LIBMath.ToInt32(-2.5));
      Assert.Equal(0, LIBMath.ToInt32(3E10));
      Assert.Equal(5u, LIBMath.ToUInt32(4.5));
      Assert.Equal(0u, LIBMath.ToUInt32(-1));
    }

    [Fact]
    public void RangeMappingAndUnits()
    {
      double dDest = 0;
      // 5 lies halfway through [0, 10], so it maps to 100 + 0.5·100 = 150.
      Assert.True(LIBMath.ConvertValue(5, ref dDest, 0, 10, 100, 200));
      Assert.Equal(150, dDest, 12);
      // With reversed ranges, 15 lies 5 past 10 toward 0, so it maps to 200 + (−0.5)·(−100) = 250,
      // outside the target range.
      Assert.True(LIBMath.ConvertValue(15, ref dDest, 10, 0, 200, 100));
      Assert.Equal(250, dDest, 12);
      dDest = -1;
      // An empty source range (3, 3) is refused, and dDest stays at −1.
      Assert.False(LIBMath.ConvertValue(5, ref dDest, 3, 3, 100, 200));
      Assert.Equal(-1, dDest);

      // 1 minute, 10 seconds and 900 ms gives 70: the milliseconds are dropped, not rounded.
      Assert.Equal(70, LIBMath.CalcSecond(new DateTime(1, 1, 1, 0, 1, 10).AddMilliseconds(900)));
      Assert.Equal(1, LIBMath.CalcCoulomb(2, 500), 12);
    }

    [Fact]
    public void ExponentialFitThroughTwoPoints()
    {
      double dMyu = 0;
      double dV0 = 0;
      // Both inputs lie on 10·e^(−0.5t) at t = 1 and t = 3, and the expected results recover 0.5
      // and 10.
      Assert.True(LIBMath.CalcMyuV0(1, 3, 10 * Math.Exp(-0.5), 10 * Math.Exp(-1.5), ref dMyu, ref dV0));
      Assert.Equal(0.5, dMyu, 12);
      Assert.Equal(10, dV0, 12);
    }

    [Fact]
    public void LinearSystems()
    {
      CMathMatrix mA = CMathMatrixTests.Make(new double[,] { { 2, 1, -1 }, { -3, -1, 2 }, { -2, 1, 2 } });
      CMathVector vB = new CMathVector(3);
      vB[0] = 8;
      vB[1] = -11;
      vB[2] = -3;
      CMathVector vX = new CMathVector(3);
      // The determinant −1 comes back as the return value: 2(−2 − 2) − 1(−6 + 4) − 1(−3 − 2) = −8
      // + 2 + 5 = −1.
      Assert.Equal(-1, LIBMath.Gauss(3, mA, vB, ref vX), 9);
      Assert.Equal(2, vX[0], 9);
      Assert.Equal(3, vX[1], 9);
      Assert.Equal(-1, vX[2], 9);

      CMathMatrix mLU = CMathMatrixTests.Make(new double[,] { { 1, 2 }, { 3, 1 } });
      int[] aiIp = new int[2];
      Assert.Equal(-5, LIBMath.Lu(2, ref mLU, ref aiIp), 9);
      Assert.Equal(new int[] { 1, 0 }, aiIp);
      CMathVector vB2 = new CMathVector(2);
      vB2[0] = 5;
      vB2[1] = 5;
      CMathVector vX2 = new CMathVector(2);
      // Solve takes the factored mLU and the pivots from the Lu call, not the original matrix.
      // Check: 1 + 2·2 = 5 and 3·1 + 2 = 5.
      LIBMath.Solve(2, mLU, vB2, aiIp, ref vX2);
      Assert.Equal(1, vX2[0], 9);
      Assert.Equal(2, vX2[1], 9);

      CMathMatrix mSingular = CMathMatrixTests.Make(new double[,] { { 1, 2 }, { 2, 4 } });
      vX2[0] = 7;
      // A singular system returns 0 and leaves the solution untouched, so vX2[0] is still 7.
      Assert.Equal(0, LIBMath.Gauss(2, mSingular, vB2, ref vX2));
      Assert.Equal(7, vX2[0]);
    }

    [Fact]
    public void QuadraticEquation()
    {
      double dX1 = 0;
      double dX2 = 0;
      // The return value is a root count, and the larger root comes first. A double root counts
      // once.
      Assert.Equal(2, LIBMath.Quadeq(1, -3, 2, ref dX1, ref dX2));
      Assert.Equal(new double[] { 2, 1 }, new double[] { dX1, dX2 });
      Assert.Equal(1, LIBMath.Quadeq(1, -2, 1, ref dX1, ref dX2));
      Assert.Equal(1, dX1);
      // x² + 1 has no real roots; for it the test expects 2, with −1 and 1 in the outputs.
      Assert.Equal(2, LIBMath.Quadeq(1, 0, 1, ref dX1, ref dX2));
      Assert.Equal(new double[] { -1, 1 }, new double[] { dX1, dX2 });
      Assert.Equal(2, LIBMath.Quadeq(1, -3, 0, ref dX1, ref dX2));
      Assert.Equal(new double[] { 3, 0 }, new double[] { dX1, dX2 });
      // When a = 0 the equation is linear: 2x − 4 = 0 gives 2. With both a and b zero, the result
      // is 0.
      Assert.Equal(1, LIBMath.Quadeq(0, 2, -4, ref dX1, ref dX2));
      Assert.Equal(2, dX1);
      Assert.Equal(0, LIBMath.Quadeq(0, 0, 5, ref dX1, ref dX2));
    }

    [Fact]
    public void CubicEquation()
    {
      double dX1 = 0;
      double dX2 = 0;
      double dX3 = 0;
      // (x − 1)(x − 2)(x − 3) gives three roots, in the order 3, 1, 2.
      Assert.Equal(3, LIBMath.Cardano(1, -6, 11, -6, ref dX1, ref dX2, ref dX3));
      Assert.Equal(3, dX1, 9);
      Assert.Equal(1, dX2, 9);
      Assert.Equal(2, dX3, 9);

      // x³ − 1 has one real root. The other outputs hold −1/2 and √3/2, the real part and the
      // imaginary magnitude of the complex pair.
      Assert.Equal(1, LIBMath.Cardano(1, 0, 0, -1, ref dX1, ref dX2, ref dX3));
      Assert.Equal(1, dX1, 9);
      Assert.Equal(-0.5, dX2, 9);
      Assert.Equal(Math.Sqrt(3) / 2, dX3, 9);

      // (x − 1)²(x + 2) reports two distinct roots, −2 and 1. A zero leading coefficient gives 0.
      Assert.Equal(2, LIBMath.Cardano(1, 0, -3, 2, ref dX1, ref dX2, ref dX3));
      Assert.Equal(-2, dX1, 9);
      Assert.Equal(1, dX2, 9);

      Assert.Equal(0, LIBMath.Cardano(0, 1, 2, 3, ref dX1, ref dX2, ref dX3));
    }

    [Fact]
    public void PolynomialFitAndEvaluation()
    {
      double[] adX = { -1, 0, 1, 2, 3 };
      double[] adY = new double[adX.Length];
      for (int i = 0; i < adX.Length; i++)
      {
        adY[i] = 1 + 2 * adX[i] + 3 * adX[i] * adX[i];
      }

      double[] adA = new double[3];
      // LeastSquaresFitting2 returns coefficients with the lowest order first (1, 2, 3), while
      // LeastSquaresFitting puts the highest first.
      Assert.True(LIBMath.LeastSquaresFitting2(2, adX, adY, adX.Length, ref adA));
      Assert.Equal(1, adA[0], 9);
      Assert.Equal(2, adA[1], 9);
      Assert.Equal(3, adA[2], 9);
      Assert.True(LIBMath.LeastSquaresFitting(2, adX, adY, adX.Length, ref adA));
      Assert.Equal(3, adA[0], 9);
      Assert.Equal(1, adA[2], 9);

      // With coefficients 1, 2, 3 at x = 2, CalcEquation computes 1·4 + 2·2 + 3 = 11 and
      // CalcEquation2 computes 1 + 2·2 + 3·4 = 17. A count of 2 with one coefficient gives 0.
      Assert.Equal(11, LIBMath.CalcEquation(new double[] { 1, 2, 3 }, 3, 2));
      Assert.Equal(17, LIBMath.CalcEquation2(new double[] { 1, 2, 3 }, 3, 2));
      Assert.Equal(17, LIBMath.CalcEquation2(2, new double[] { 1, 2, 3 }, 2));
      Assert.Equal(0, LIBMath.CalcEquation(new double[] { 1 }, 2, 2));
    }

    [Fact]
    public void Bytes()
    {
      Assert.Equal(0xFF, LIBMath.TwosComplement(0x01));
      // In 8 bits, 0x80 is its own two's complement.
      Assert.Equal(0x80, LIBMath.TwosComplement(0x80));
      Assert.Equal(0, LIBMath.TwosComplement(0));

      byte byHigh = 0;
      byte byLow = 0;
      Assert.True(LIBMath.ToByte(0x1234, ref byHigh, ref byLow));
      Assert.Equal(0x12, byHigh);
      Assert.Equal(0x34, byLow);
      Assert.Equal(0xAB, LIBMath.HighByte(0xABCD));
      Assert.Equal(0xCD, LIBMath.LowByte(0xABCD));
    }

    /// <summary>
    /// Builds a list of iCount zeros, used as the pre-sized destinations for the list form of
    /// Spline.
    /// </summary>
    internal static List<double> Filled(int iCount)
    {
      List<double> adRet = new List<double>();
      for (int i = 0; i < iCount; i++)
      {
        adRet.Add(0);
      }
      return adRet;
    }

    [Fact]
    public void SplineListFormPassesThroughItsPoints()
    {
      List<double> adSrcX = new List<double> { 0, 1, 2, 3 };
      List<double> adSrcY = new List<double> { 0, 1, 0, 1 };
      List<double> adDestX = Filled(12);
      List<double> adDestY = Filled(12);

      // Four source points give twelve outputs. Outputs 0, 4 and 8 must equal source points 0, 1
      // and 2, and output 2 must lie between them.
      Assert.True(LIBMath.Spline(4, 3, adSrcX, adSrcY, ref adDestX, ref adDestY));
      for (int i = 0; i < 3; i++)
      {
        Assert.Equal(adSrcX[i], adDestX[i * 4], 9);
        Assert.Equal(adSrcY[i], adDestY[i * 4], 9);
      }
      Assert.InRange(adDestX[2], 0.0, 1.0);

      List<double> adShort = Filled(5);
      // A destination of only 5 elements is rejected.
      Assert.False(LIBMath.Spline(4, 3, adSrcX, adSrcY, ref adShort, ref adShort));
    }

    [Fact]
    public void SplineArrayFormMatchesListForm()
    {
      double[] adSrcX = { 9, 0, 1, 2, 3, 9 };
      double[] adSrcY = { 9, 0, 1, 0, 1, 9 };
      double[] adDestX = new double[12];
      double[] adDestY = new double[12];
      // The array form starts at offset 1 and takes 4 points, so the 9 placeholders at both ends
      // are skipped. Its output must match the list form exactly.
      Assert.True(LIBMath.Spline(1, 4, adSrcX, adSrcY, ref adDestX, ref adDestY));

      List<double> adListX = Filled(12);
      List<double> adListY = Filled(12);
      Assert.True(LIBMath.Spline(4, 3, new List<double> { 0, 1, 2, 3 }, new List<double> { 0, 1, 0, 1 }, ref adListX, ref adListY));
      Assert.Equal(adListX.ToArray(), adDestX);
      Assert.Equal(adListY.ToArray(), adDestY);
      Assert.Equal(1, adDestX[4], 9);
      Assert.Equal(1, adDestY[4], 9);

      // Offset 3 with count 6 runs past the 6-element arrays and fails.
      Assert.False(LIBMath.Spline(3, 6, adSrcX, adSrcY, ref adDestX, ref adDestY));
    }

    [Fact]
    public void MovingAverageForms()
    {
      List<double> adWindow = new List<double>();
      // The window list holds at most 3 values. After 4 is added the oldest value is dropped: (2 +
      // 3 + 4)/3 = 3.
      Assert.Equal(1, LIBMath.MovingAverage(1, ref adWindow, 3));
      Assert.Equal(1.5, LIBMath.MovingAverage(2, ref adWindow, 3));
      Assert.Equal(2, LIBMath.MovingAverage(3, ref adWindow, 3));
      Assert.Equal(3, LIBMath.MovingAverage(4, ref adWindow, 3));
      Assert.Equal(new List<double> { 2, 3, 4 }, adWindow);

      List<double> adSrc = new List<double> { 1, 2, 3, 4, 5, 6 };
      List<double> adDest = new List<double>();
      Assert.True(LIBMath.MovingAverage(2, 4, 2, 6, adSrc, ref adDest));
      // 3.5 is (3 + 4)/2 and 4.5 is (4 + 5)/2; the other entries are copied from the source.
      Assert.Equal(new List<double> { 1, 2, 3, 3.5, 4.5, 6 }, adDest);
      Assert.True(LIBMath.MovingAverage(4, 1, 2, 6, adSrc, ref adDest));
      // Entries 1 to 3 are each the mean of that element and the next: (2 + 3)/2 = 2.5.
      Assert.Equal(new List<double> { 1, 2.5, 3.5, 4.5, 5, 6 }, adDest);
      Assert.True(LIBMath.MovingAverage(6, 3, 6, adSrc, ref adDest));
      // Windows are shortened at the start: 1, (1 + 2)/2, then (1 + 2 + 3)/3 = 2, (2 + 3 + 4)/3 =
      // 3, and so on.
      Assert.Equal(new List<double> { 1, 1.5, 2, 3, 4, 5 }, adDest);

      double[] adArraySrc = adSrc.ToArray();
      double[] adArrayDest = new double[6];
      Assert.True(LIBMath.MovingAverage(6, 3, 6, adArraySrc, ref adArrayDest));
      Assert.Equal(new double[] { 1, 1.5, 2, 3, 4, 5 }, adArrayDest);
      Assert.True(LIBMath.MovingAverage(4, 1, 2, 6, adArraySrc, ref adArrayDest));
      Assert.Equal(new double[] { 1, 2.5, 3.5, 4.5, 5, 6 }, adArrayDest);
      double[] adShort = new double[3];
      // A destination shorter than the count fails.
      Assert.False(LIBMath.MovingAverage(6, 3, 6, adArraySrc, ref adShort));
    }

    [Fact]
    public void ExponentialMovingAverageForms()
    {
      List<double> adSrc = new List<double> { 5, 3, 7, 9, 2 };
      List<double> adDest = new List<double>();
      Assert.True(LIBMath.ExponentialMovingAverage(5, 3, adSrc, ref adDest));
      // The first output equals the first input, and a second argument of 1 is expected to return
      // the input unchanged.
      Assert.Equal(new List<double> { 5, 4, 4, 4.5, 6.25 }, adDest);
      Assert.True(LIBMath.ExponentialMovingAverage(5, 1, adSrc, ref adDest));
      Assert.Equal(adSrc, adDest);

      double[] adArrayDest = null;
      // A null array destination is filled in by the call. A count of 7 over five inputs fails.
      Assert.True(LIBMath.ExponentialMovingAverage(5, 3, adSrc.ToArray(), ref adArrayDest));
      Assert.Equal(new double[] { 5, 4, 4, 4.5, 6.25 }, adArrayDest);
      Assert.False(LIBMath.ExponentialMovingAverage(7, 3, adSrc.ToArray(), ref adArrayDest));
    }
  }
}
