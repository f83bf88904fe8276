/*
 * Checks in one xUnit test that SELTALIAAxis reports ranges and validity for two- and three-range
 * construction, that CopyTo and CopyFrom carry Z validity, and that SELTALIAPoint defaults Z to 0.
 */
using nsLorsaVio;
using Xunit;

namespace nsLorsaVio.Tests
{
  public class SELTALIAAxisTests
  {
    [Fact]
    public void AxisRangesCopyAndPoints()
    {
      SELTALIAAxis axis2 = new SELTALIAAxis(0, 10, -5, 5);
      Assert.True(axis2.ValidX);
      // With only X and Y ranges given, Z counts as invalid and ZMax reads 0.
      Assert.False(axis2.ValidZ);
      Assert.Equal(-5, axis2.YMin);
      Assert.Equal(0, axis2.ZMax);

      SELTALIAAxis axis3 = new SELTALIAAxis(1, 2, 3, 4, 5, 6);
      Assert.True(axis3.ValidZ);

      SELTALIAAxis axisCopy = new SELTALIAAxis();
      axis2.CopyTo(ref axisCopy);
      Assert.False(axisCopy.ValidZ);
      Assert.Equal(10, axisCopy.XMax);
      // Overwrites the two-range copy, so ValidZ turns true.
      axisCopy.CopyFrom(axis3);
      Assert.True(axisCopy.ValidZ);
      Assert.Equal(5, axisCopy.ZMin);
      Assert.Equal(6, axisCopy.ZMax);

      SELTALIAPoint point = new SELTALIAPoint(1.5, -2);
      Assert.Equal(1.5, point.X);
      Assert.Equal(-2, point.Y);
      Assert.Equal(0, point.Z);
      Assert.Equal(3, new SELTALIAPoint(1, 2, 3).Z);
    }
  }
}
