/*
 * Exercises CMathMatrix through one calculator instance, mCalc, whose own contents never enter the
 * results; operands are always passed as arguments. The tests cover element storage, add,
 * subtract, multiply, transpose and copy, LU determinants, two inverse methods and MatrixDiv. Each
 * operation is tested in a form that returns a new matrix and in a form that writes into a ref
 * destination. Failures show up as null from the returning forms, as false from the ref forms, and
 * as exact ErrorMessage texts. Make and AssertMatrix are shared helpers, and LIBMathTests reuses
 * Make.
 */
using nsLorsaVio;
using Xunit;

namespace nsLorsaVio.Tests
{
  public class CMathMatrixTests
  {
    /// <summary>
    /// Copies every element into a new matrix of the same shape, with rows from GetLength(0) and
    /// columns from GetLength(1).
    /// </summary>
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

    /// <summary>
    /// Compares only the cells inside the expected array's shape, to 9 decimal places, so extra
    /// rows or columns in mActual go unchecked. The null check comes first so that a failed
    /// operation fails here rather than in the indexer.
    /// </summary>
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
      // Row 2 does not exist in a 2x3 matrix, so this write is expected to be dropped; the later
      // reads of [2, 0] and [-1, 0] expect 0.
      mA[1, 2] = 5;
      mA[2, 0] = 7;
      Assert.True(mA.EnabledMatrix);
      Assert.Equal(2, mA.Rows);
      Assert.Equal(3, mA.Columns);
      Assert.Equal(5, mA[1, 2]);
      Assert.Equal(0, mA[2, 0]);
      Assert.Equal(0, mA[-1, 0]);

      // A negative row count leaves the matrix disabled; after that, writes are ignored and reads
      // give 0.
      CMathMatrix mBad = new CMathMatrix(-1, 2);
      mBad[0, 0] = 3;
      Assert.False(mBad.EnabledMatrix);
      Assert.Equal(0, mBad[0, 0]);

      // A default-constructed matrix becomes usable once both Rows and Columns are set.
      CMathMatrix mSized = new CMathMatrix();
      mSized.Rows = 3;
      mSized.Columns = 2;
      mSized[2, 1] = 4;
      Assert.True(mSized.EnabledMatrix);
      Assert.Equal(3, mSized.Rows);
      Assert.Equal(2, mSized.Columns);
      Assert.Equal(4, mSized[2, 1]);
    }

    [Fact]
    public void AddAndSubtractInBothForms()
    {
      CMathMatrix mCalc = new CMathMatrix();
      CMathMatrix mA = Make(new double[,] { { 1, 2 }, { 3, 4 } });
      CMathMatrix mB = Make(new double[,] { { 10, 20 }, { 30, 40 } });

      AssertMatrix(new double[,] { { 11, 22 }, { 33, 44 } }, mCalc.MatrixAdd(mA, mB));
      // The second operand is subtracted from the first: 10 − 1 = 9.
      AssertMatrix(new double[,] { { 9, 18 }, { 27, 36 } }, mCalc.MatrixSub(mB, mA));

      // The same destination is reused, so the subtraction overwrites the sum: 1 − 10 = −9.
      CMathMatrix mDest = new CMathMatrix(2, 2);
      Assert.True(mCalc.MatrixAdd(ref mDest, mA, mB));
      AssertMatrix(new double[,] { { 11, 22 }, { 33, 44 } }, mDest);
      Assert.True(mCalc.MatrixSub(ref mDest, mA, mB));
      AssertMatrix(new double[,] { { -9, -18 }, { -27, -36 } }, mDest);

      CMathMatrix mOther = new CMathMatrix(2, 3);
      // Shapes 2x2 and 2x3 differ, and a null operand is also rejected. After these failures,
      // ErrorMessage must be non-empty.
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
      // A 2x3 times a 3x2 gives a 2x2. For example, row 0 [1, 2, 3] times column 0 [7, 9, 11] is 7
      // + 18 + 33 = 58.
      double[,] adExpected = { { 58, 64 }, { 139, 154 } };

      CMathMatrix mProduct = mCalc.MatrixMult(mA, mB);
      Assert.Equal(2, mProduct.Rows);
      Assert.Equal(2, mProduct.Columns);
      AssertMatrix(adExpected, mProduct);

      CMathMatrix mDest = new CMathMatrix(2, 2);
      Assert.True(mCalc.MatrixMult(ref mDest, mA, mB));
      AssertMatrix(adExpected, mDest);

      // A 2x3 times a 2x3 has inner sizes 3 and 2, so the product is refused.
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

      // Copying into a larger destination fills only the overlapping 2x3 block, and the other
      // cells stay 0. Copying into a 1x2 destination keeps just the first two elements of row 0.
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

      // The determinant is 1·1 − 2·3 = −5. The pivot order {1, 0} records that the second row is
      // taken first.
      Assert.Equal(-5, mCalc.LU(2, Make(new double[,] { { 1, 2 }, { 3, 1 } }), out aiIP), 9);
      Assert.Equal(new int[] { 1, 0 }, aiIP);
      // The determinant of [[2,1,1],[1,3,2],[1,0,0]] expands along row 2 to 1·(1·2 − 1·3) = −1.
      // The successful call leaves ErrorMessage empty.
      Assert.Equal(-1, mCalc.LU(3, Make(new double[,] { { 2, 1, 1 }, { 1, 3, 2 }, { 1, 0, 0 } }), out aiIP), 9);
      Assert.Equal("", mCalc.ErrorMessage);

      // A zero row and a row proportional to another both give 0 together with the same message,
      // so a 0 return is how callers see failure.
      Assert.Equal(0, mCalc.LU(2, Make(new double[,] { { 1, 2 }, { 0, 0 } }), out aiIP));
      Assert.Equal("LU分解できません", mCalc.ErrorMessage);
      Assert.Equal(0, mCalc.LU(2, Make(new double[,] { { 1, 2 }, { 2, 4 } }), out aiIP));
      Assert.Equal("LU分解できません", mCalc.ErrorMessage);
    }
    /// <summary>
    /// ad3 times ad3Inv gives the identity; for example, [2, 1, 1] times column [0, −2, 3] is 1.
    /// ad2 has determinant 12 − 18 = −6, which gives the entries of ad2Inv. adSingular2's second
    /// row is twice its first.
    /// </summary>
    private static readonly double[,] ad3 = { { 2, 1, 1 }, { 1, 3, 2 }, { 1, 0, 0 } };
    private static readonly double[,] ad3Inv = { { 0, 0, 1 }, { -2, 1, 3 }, { 3, -1, -5 } };
    private static readonly double[,] ad2 = { { 4, 3 }, { 6, 3 } };
    private static readonly double[,] ad2Inv = { { -0.5, 0.5 }, { 1, -2.0 / 3 } };
    private static readonly double[,] adSingular2 = { { 1, 2 }, { 2, 4 } };

    [Fact]
    public void InvertByGaussJordan()
    {
      CMathMatrix mCalc = new CMathMatrix();
      AssertMatrix(ad3Inv, mCalc.MatrixInv(Make(ad3)));
      CMathMatrix mDest = new CMathMatrix(2, 2);
      Assert.True(mCalc.MatrixInv(ref mDest, Make(ad2)));
      AssertMatrix(ad2Inv, mDest);
      // [[0,1],[1,0]] has a zero leading element and is its own inverse. In the next matrix, row 1
      // minus row 0 is [0, 0, 1], which leaves a zero pivot partway through elimination.
      AssertMatrix(new double[,] { { 0, 1 }, { 1, 0 } }, mCalc.MatrixInv(Make(new double[,] { { 0, 1 }, { 1, 0 } })));
      AssertMatrix(new double[,] { { 3, -1, -1 }, { -1, 0, 1 }, { -1, 1, 0 } },
        mCalc.MatrixInv(Make(new double[,] { { 1, 1, 1 }, { 1, 1, 2 }, { 1, 2, 1 } })));

      CMathMatrix mSingular3 = Make(new double[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } });
      // The singular 3x3 and singular 2x2 cases end with different messages, so the two failures
      // take distinct paths. The 1x1 [[5]] is also expected to give null.
      Assert.Null(mCalc.MatrixInv(mSingular3));
      Assert.Equal("逆行列は計算できません", mCalc.ErrorMessage);
      mDest = new CMathMatrix(3, 3);
      Assert.False(mCalc.MatrixInv(ref mDest, mSingular3));
      Assert.Null(mCalc.MatrixInv(Make(adSingular2)));
      Assert.Equal("逆行列はできません", mCalc.ErrorMessage);
      Assert.Null(mCalc.MatrixInv(Make(new double[,] { { 5 } })));

      double[] adA = new double[3];
      // With x taking only the values 1 and 2, a quadratic fit is undetermined, and the call is
      // expected to return false.
      Assert.False(LIBMath.LeastSquaresFitting2(2, new double[] { 1, 1, 2, 2 }, new double[] { 1, 2, 3, 4 }, 4, ref adA));
    }

    [Fact]
    public void InvertByLU()
    {
      CMathMatrix mCalc = new CMathMatrix();
      // MatrixInv2 must reproduce the same inverses as MatrixInv, including the row-exchange case
      // and the singular case.
      AssertMatrix(ad3Inv, mCalc.MatrixInv2(Make(ad3)));
      AssertMatrix(ad2Inv, mCalc.MatrixInv2(Make(ad2)));
      CMathMatrix mDest = new CMathMatrix(2, 2);
      Assert.True(mCalc.MatrixInv2(ref mDest, Make(new double[,] { { 0, 1 }, { 1, 0 } })));
      AssertMatrix(new double[,] { { 0, 1 }, { 1, 0 } }, mDest);

      Assert.Null(mCalc.MatrixInv2(Make(adSingular2)));
      Assert.False(mCalc.MatrixInv2(ref mDest, Make(adSingular2)));
    }

    [Fact]
    public void DivideIsInverseTimesRightSide()
    {
      CMathMatrix mCalc = new CMathMatrix();
      CMathMatrix mB = Make(new double[,] { { 10 }, { 12 } });
      // MatrixDiv(A, B) solves A·X = B. Here ad2 times [1, 2] gives [4 + 6, 6 + 6] = [10, 12]. A
      // singular A gives the same message as MatrixInv, and a B with 3 rows does not fit a 2x2.
      AssertMatrix(new double[,] { { 1 }, { 2 } }, mCalc.MatrixDiv(Make(ad2), mB));
      CMathMatrix mDest = new CMathMatrix(2, 1);
      Assert.True(mCalc.MatrixDiv(ref mDest, Make(ad2), mB));
      AssertMatrix(new double[,] { { 1 }, { 2 } }, mDest);

      Assert.Null(mCalc.MatrixDiv(Make(adSingular2), mB));
      Assert.False(mCalc.MatrixDiv(ref mDest, Make(adSingular2), mB));
      Assert.Equal("逆行列はできません", mCalc.ErrorMessage);
      Assert.Null(mCalc.MatrixDiv(Make(ad2), new CMathMatrix(3, 1)));
    }
  }
}
