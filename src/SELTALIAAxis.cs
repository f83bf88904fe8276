/*
 * Holds a minimum and a maximum for each of the X, Y and Z axes, plus a flag per axis saying
 * whether it is in use. CopyTo and CopyFrom transfer all nine values between instances. SetError
 * stores the error text and raises ErrorEvent for non-empty messages; ClearError passes an empty
 * string, so it clears the text without raising the event.
 */
namespace nsLorsaVio
{
  public class SELTALIAAxis
  {
    /// <summary>
    /// All three axes start valid, with every bound at 0.
    /// </summary>
    public SELTALIAAxis()
    {
    }

    public SELTALIAAxis(double dMinX, double dMaxX,double dMinY, double dMaxY)
    {
      m_dMinX = dMinX;
      m_dMaxX = dMaxX;
      m_dMinY = dMinY;
      m_dMaxY = dMaxY;
      // The two-axis form marks Z unused; the six-value form leaves all three valid.
      m_blValidZ = false;
    }

    public SELTALIAAxis(double dMinX, double dMaxX, double dMinY, double dMaxY,double dMinZ, double dMaxZ)
    {
      m_dMinX = dMinX;
      m_dMaxX = dMaxX;
      m_dMinY = dMinY;
      m_dMaxY = dMaxY;
      m_dMinZ = dMinZ;
      m_dMaxZ = dMaxZ;
    }

    private void SetError(string szMessage)
    {
      m_szErrorMessage = szMessage;
      if (szMessage.Length > 0)
      {
        OnErrorEvent(szMessage);
      }
    }

    public void ClearError()
    {
      SetError("");
    }

    public string ErrorMessage
    {
      get { return m_szErrorMessage; }
    }

    private string m_szErrorMessage = "";

    public bool ValidX
    {
      get { return (m_blValidX); }
      set { m_blValidX = value; }
    }
    private bool m_blValidX = true;

    public bool ValidY
    {
      get { return (m_blValidY); }
      set { m_blValidY = value; }
    }
    private bool m_blValidY = true;

    public bool ValidZ
    {
      get { return (m_blValidZ); }
      set { m_blValidZ = value; }
    }
    private bool m_blValidZ = true;

    public double XMin
    {
      get { return(m_dMinX); }
      set { m_dMinX = value; }
    }
    private double m_dMinX;

    public double YMin
    {
      get { return(m_dMinY); }
      set { m_dMinY = value; }
    }
    private double m_dMinY;

    public double ZMin
    {
      get { return (m_dMinZ); }
      set { m_dMinZ = value; }
    }
    private double m_dMinZ;

    public double XMax
    {
      get { return(m_dMaxX); }
      set { m_dMaxX = value; }
    }
    private double m_dMaxX;

    public double YMax
    {
      get { return(m_dMaxY); }
      set { m_dMaxY = value; }
    }
    private double m_dMaxY;

    public double ZMax
    {
      get { return (m_dMaxZ); }
      set { m_dMaxZ = value; }
    }
    private double m_dMaxZ;

    public void CopyTo(ref SELTALIAAxis axisData)
    {
      // Writes directly into the target's private fields; a null target throws.
      axisData.m_blValidX = m_blValidX;
      axisData.m_blValidY = m_blValidY;
      axisData.m_blValidZ = m_blValidZ;
      axisData.m_dMinX = m_dMinX;
      axisData.m_dMinY = m_dMinY;
      axisData.m_dMinZ = m_dMinZ;
      axisData.m_dMaxX = m_dMaxX;
      axisData.m_dMaxY = m_dMaxY;
      axisData.m_dMaxZ = m_dMaxZ;
    }

    public void CopyFrom(SELTALIAAxis axisData)
    {
      m_blValidX = axisData.m_blValidX;
      m_blValidY = axisData.m_blValidY;
      m_blValidZ = axisData.m_blValidZ;
      m_dMinX = axisData.m_dMinX;
      m_dMinY = axisData.m_dMinY;
      m_dMinZ = axisData.m_dMinZ;
      m_dMaxX = axisData.m_dMaxX;
      m_dMaxY = axisData.m_dMaxY;
      m_dMaxZ = axisData.m_dMaxZ;
    }

    public delegate void ErrorEventHandler(string szErrorMessage);
    public event ErrorEventHandler ErrorEvent;
    private void OnErrorEvent(string szErrorMessage)
    {
      // With no subscribers the event is skipped.
      if (ErrorEvent != null)
      {
        ErrorEvent(szErrorMessage);
      }
    }

  }
}
