using System;
using nsLorsaVio;

namespace nsLorsaVioExample
{
  /// <summary>
  /// A short caller of the library: a linear system, a matrix inverse and a polynomial fit.
  /// </summary>
  public class Program
  {
    public static void Main()
    {
      // 2x + y - z = 8, -3x - y + 2z = -11, -2x + y + 2z = -3  =>  x = 2, y = 3, z = -1
      double[,] adA = { { 2, 1, -1 }, { -3, -1, 2 }, { -2, 1, 2 } };
      double[] adB = { 8, -11, -3 };
      CMathMatrix mA = new CMathMatrix(3, 3);
      CMathVector vB = new CMathVector(3);
      CMathVector vX = new CMathVector(3);
      for (int i = 0; i < 3; i++)
      {
        vB[i] = adB[i];
        for (int j = 0; j < 3; j++)
        {
          mA[i, j] = adA[i, j];
        }
      }
      double dDeterminant = LIBMath.Gauss(3, mA, vB, ref vX);
      Console.WriteLine("Gauss: determinant {0}, x = {1}, y = {2}, z = {3}", dDeterminant, vX[0], vX[1], vX[2]);

      CMathMatrix mM = new CMathMatrix(2, 2);
      mM[0, 0] = 4;
      mM[0, 1] = 7;
      mM[1, 0] = 2;
      mM[1, 1] = 6;
      CMathMatrix mInv = mM.MatrixInv(mM);
      Console.WriteLine("MatrixInv: [[{0:0.######}, {1:0.######}], [{2:0.######}, {3:0.######}]]", mInv[0, 0], mInv[0, 1], mInv[1, 0], mInv[1, 1]);

      // Points of y = 1 + 2x + 3x^2
      double[] adX = { 0, 1, 2, 3, 4 };
      double[] adY = new double[adX.Length];
      for (int i = 0; i < adX.Length; i++)
      {
        adY[i] = 1 + 2 * adX[i] + 3 * adX[i] * adX[i];
      }
      double[] adCoef = new double[3];
      if (LIBMath.LeastSquaresFitting2(2, adX, adY, adX.Length, ref adCoef))
      {
        Console.WriteLine("LeastSquaresFitting2: y = {0:0.######} + {1:0.######}x + {2:0.######}x^2", adCoef[0], adCoef[1], adCoef[2]);
      }
    }
  }
}
