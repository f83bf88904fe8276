using nsLorsaVio;
using Xunit;

namespace nsLorsaVio.Tests
{
  public class CMathMatrixTests
  {
    internal static CMathMatrix Make(double[,] adData)
    {
      CMathMatrix mRet = new CMathMatrix(adData.GetLength(0), adData.GetLength(1));
      for (int i = 0; i < adData.GetLength(0); i++)
      {
        for (int j = 0; j < adData.GetLength(1); j++)
        {
          mRet[i, j] = adData[i, j];
        }
      }
      return mRet;
    }

    internal static void AssertMatrix(double[,] adExpected, CMathMatrix mActual)
    {
      Assert.NotNull(mActual);
      for (int i = 0; i < adExpected.GetLength(0); i++)
      {
        for (int j = 0; j < adExpected.GetLength(1); j++)
        {
          Assert.Equal(adExpected[i, j], mActual[i, j], 9);
        }
      }
    }

    [Fact]
    public void StorageKeepsElementsAndIgnoresOutOfRange()
    {
      CMathMatrix mA = new CMathMatrix(2, 3);
      mA[1, 2] = 5;
      mA[2, 0] = 7;
      Assert.True(mA.EnabledMatrix);
      Assert.Equal(2, mA.Rows);
      Assert.Equal(3, mA.Columns);
      Assert.Equal(5, mA[1, 2]);
      Assert.Equal(0, mA[2, 0]);
      Assert.Equal(0, mA[-1, 0]);

      CMathMatrix mBad = new CMathMatrix(-1, 2);
      mBad[0, 0] = 3;
      Assert.False(mBad.EnabledMatrix);
      Assert.Equal(0, mBad[0, 0]);
    }

    [Fact]
    public void AddAndSubtractInBothForms()
    {
      CMathMatrix mCalc = new CMathMatrix();
      CMathMatrix mA = Make(new double[,] { { 1, 2 }, { 3, 4 } });
      CMathMatrix mB = Make(new double[,] { { 10, 20 }, { 30, 40 } });

      AssertMatrix(new double[,] { { 11, 22 }, { 33, 44 } }, mCalc.MatrixAdd(mA, mB));
      AssertMatrix(new double[,] { { 9, 18 }, { 27, 36 } }, mCalc.MatrixSub(mB, mA));

      CMathMatrix mDest = new CMathMatrix(2, 2);
      Assert.True(mCalc.MatrixAdd(ref mDest, mA, mB));
      AssertMatrix(new double[,] { { 11, 22 }, { 33, 44 } }, mDest);
      Assert.True(mCalc.MatrixSub(ref mDest, mA, mB));
      AssertMatrix(new double[,] { { -9, -18 }, { -27, -36 } }, mDest);

      CMathMatrix mOther = new CMathMatrix(2, 3);
      Assert.Null(mCalc.MatrixAdd(mA, mOther));
      Assert.Null(mCalc.MatrixSub(mA, mOther));
      Assert.Null(mCalc.MatrixAdd(null, mA));
      Assert.NotEqual("", mCalc.ErrorMessage);
    }

    [Fact]
    public void MultiplyInBothForms()
    {
      CMathMatrix mCalc = new CMathMatrix();
      CMathMatrix mA = Make(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
      CMathMatrix mB = Make(new double[,] { { 7, 8 }, { 9, 10 }, { 11, 12 } });
      double[,] adExpected = { { 58, 64 }, { 139, 154 } };

      CMathMatrix mProduct = mCalc.MatrixMult(mA, mB);
      Assert.Equal(2, mProduct.Rows);
      Assert.Equal(2, mProduct.Columns);
      AssertMatrix(adExpected, mProduct);

      CMathMatrix mDest = new CMathMatrix(2, 2);
      Assert.True(mCalc.MatrixMult(ref mDest, mA, mB));
      AssertMatrix(adExpected, mDest);

      Assert.Null(mCalc.MatrixMult(mA, mA));
    }

    [Fact]
    public void TransposeAndCopy()
    {
      CMathMatrix mCalc = new CMathMatrix();
      CMathMatrix mA = Make(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
      double[,] adExpected = { { 1, 4 }, { 2, 5 }, { 3, 6 } };

      CMathMatrix mT = mCalc.MatrixTrans(mA);
      Assert.Equal(3, mT.Rows);
      Assert.Equal(2, mT.Columns);
      AssertMatrix(adExpected, mT);
      CMathMatrix mDest = new CMathMatrix(3, 2);
      Assert.True(mCalc.MatrixTrans(ref mDest, mA));
      AssertMatrix(adExpected, mDest);
      Assert.Null(mCalc.MatrixTrans(null));

      CMathMatrix mBig = new CMathMatrix(3, 4);
      Assert.True(mCalc.MatrixCopy(ref mBig, mA));
      AssertMatrix(new double[,] { { 1, 2, 3, 0 }, { 4, 5, 6, 0 }, { 0, 0, 0, 0 } }, mBig);
      CMathMatrix mSmall = new CMathMatrix(1, 2);
      Assert.True(mCalc.MatrixCopy(ref mSmall, mA));
      AssertMatrix(new double[,] { { 1, 2 } }, mSmall);
    }

    [Fact]
    public void LUGivesDeterminantAndPivotOrder()
    {
      CMathMatrix mCalc = new CMathMatrix();
      int[] aiIP;

      Assert.Equal(-5, mCalc.LU(2, Make(new double[,] { { 1, 2 }, { 3, 1 } }), out aiIP), 9);
      Assert.Equal(new int[] { 1, 0 }, aiIP);
      Assert.Equal(-1, mCalc.LU(3, Make(new double[,] { { 2, 1, 1 }, { 1, 3, 2 }, { 1, 0, 0 } }), out aiIP), 9);
      Assert.Equal("", mCalc.ErrorMessage);

      Assert.Equal(0, mCalc.LU(2, Make(new double[,] { { 1, 2 }, { 0, 0 } }), out aiIP));
      Assert.Equal("LU分解できません", mCalc.ErrorMessage);
      Assert.Equal(0, mCalc.LU(2, Make(new double[,] { { 1, 2 }, { 2, 4 } }), out aiIP));
      Assert.Equal("LU分解できません", mCalc.ErrorMessage);
    }
  }
}
