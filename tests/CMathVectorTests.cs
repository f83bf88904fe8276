/*
 * Tests CMathVector: out-of-range reads return 0, add and subtract work in returning and ref
 * forms, lengths must match, and VectorCopy copies only the overlapping elements.
 */
using nsLorsaVio;
using Xunit;

namespace nsLorsaVio.Tests
{
  public class CMathVectorTests
  {
    [Fact]
    public void AddSubtractAndCopy()
    {
      CMathVector vCalc = new CMathVector();
      CMathVector vA = new CMathVector(3);
      CMathVector vB = new CMathVector(3);
      for (int i = 0; i < 3; i++)
      {
        vA[i] = i + 1;
        vB[i] = 10 * (i + 1);
      }
      Assert.Equal(0, vA[3]);

      CMathVector vSum = vCalc.VectorAdd(vA, vB);
      CMathVector vDiff = vCalc.VectorSub(vB, vA);
      CMathVector vDest = new CMathVector(3);
      // The ref form subtracts its third argument from its second: 1 − 10 = −9.
      Assert.True(vCalc.VectorSub(ref vDest, vA, vB));
      for (int i = 0; i < 3; i++)
      {
        Assert.Equal(11 * (i + 1), vSum[i]);
        Assert.Equal(9 * (i + 1), vDiff[i]);
        Assert.Equal(-9 * (i + 1), vDest[i]);
      }
      Assert.True(vCalc.VectorAdd(ref vDest, vA, vB));
      Assert.Equal(33, vDest[2]);

      CMathVector vShort = new CMathVector(2);
      Assert.Null(vCalc.VectorAdd(vA, vShort));
      Assert.Null(vCalc.VectorSub(vA, vShort));
      // Copying into a shorter vector keeps the first two elements. Copying into a longer one
      // leaves element 3 (9) untouched, and a null source gives false.
      Assert.True(vCalc.VectorCopy(ref vShort, vA));
      Assert.Equal(1, vShort[0]);
      Assert.Equal(2, vShort[1]);
      CMathVector vLong = new CMathVector(4);
      vLong[3] = 9;
      Assert.True(vCalc.VectorCopy(ref vLong, vA));
      Assert.Equal(3, vLong[2]);
      Assert.Equal(9, vLong[3]);
      Assert.False(vCalc.VectorCopy(ref vLong, null));

      CMathVector vSized = new CMathVector();
      vSized.Count = 3;
      vSized[2] = 6;
      Assert.True(vSized.EnabledVector);
      Assert.Equal(3, vSized.Count);
      Assert.Equal(6, vSized[2]);
    }
  }
}
