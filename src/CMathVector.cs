/*
 * Vector counterpart of the matrix type: a double array with a bounds-checked indexer that reads 0
 * and ignores writes outside the range or before storage exists, plus element-wise add, subtract
 * and copy. Operations take both operands as arguments and come in an allocating form that returns
 * null on failure and a destination form that returns a flag. Exception text is recorded in the
 * receiving object's ErrorMessage, which each call clears first.
 */
using System;

namespace nsLorsaVio
{
  public class CMathVector
  {
    //-------------------------
    //CMathVectorクラスは、ベクトルを実装したクラス.
    //-------------------------

    public CMathVector()
    {
      // No storage exists until Count is set positive.
      m_blEnabled = false;
    }

    public CMathVector(int iCount)
    {
      // A negative count leaves the vector disabled; 0 gives an enabled empty vector.
      if (iCount < 0)
      {
        m_blEnabled = false;
        return;
      }

      m_adVector = new double[iCount];
      m_iCount = iCount;
      m_blEnabled = true;
    }

    public int Count
    {
      // A positive count reallocates the storage at that size, which resets every element to
      // zero.
      set
      {
        m_iCount = value;
        // A count of 0 or less keeps the old array and enabled flag while the indexer bounds
        // against the new count.
        if (m_iCount > 0)
        {
          m_adVector = new double[m_iCount];
          m_blEnabled = true;
        }
      }
      get
      {
        return m_iCount;
      }
    }

    public double this[int iCount]
    {
      // Reads that are out of range, or made on a disabled vector, give 0 rather than throwing.
      get
      {
        double dValue = 0.0;
        if (m_blEnabled)
        {
          if (iCount >= 0 && iCount < m_iCount)
          {
            dValue = m_adVector[iCount];
          }
          else
          {
            dValue = 0.0;
          }
        }
        else
        {
          dValue = 0.0;
        }
        return dValue;
      }
      set
      {
        if (m_blEnabled)
        {
          if (iCount >= 0 && iCount < m_iCount)
          {
            m_adVector[iCount] = value;
          }
        }
      }
    }

    public bool EnabledVector { get { return m_blEnabled; } }

    /*		ベクトル			*/
    private double[] m_adVector;

    /*		要素数				*/
    private int m_iCount;

    /*		ベクトル有効フラグ	*/
    private bool m_blEnabled;

    /*		エラーメッセージ	*/
    private string m_szErrorMessage = "";

    public string ErrorMessage
    {
      get { return m_szErrorMessage; }
    }

    private void SetError(string szErrorMessage)
    {
      m_szErrorMessage = szErrorMessage;
    }

    public void ClearError()
    {
      SetError("");
    }

    /******************************************************************/
    /*	引数	CMathVector vA 被加数								*/
    /*			CMathVector vB 加数									*/
    /*	戻り値	CMathVector ---エラーの場合はnull					*/
    /*	解説	２つのベクトルの加算の演算を行う。					*/
    /*																*/
    /******************************************************************/
    public CMathVector VectorAdd(CMathVector vA, CMathVector vB)
    {
      CMathVector vRet = null;
      ClearError();
      try
      {
        // Unequal counts give null with an empty ErrorMessage; e.g. (1, 2) + (3, 4) gives (4, 6).
        if (vA.Count == vB.Count)
        {
          vRet = new CMathVector(vA.Count);
          for (int iR = 0; iR < vA.Count; iR++)
          {
            vRet[iR] = vA[iR] + vB[iR];
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        vRet = null;
      }
      return (vRet);
    }

    /*********************CMathVector参照型の引数を取る場合***********************/
    public bool VectorAdd(ref CMathVector vDest, CMathVector vA, CMathVector vB)
    {
      bool blRet = true;
      ClearError();
      try
      {
        // Entries beyond vDest's count are dropped; unequal operand counts write nothing and still
        // return true.
        if (vA.Count == vB.Count)
        {
          for (int iR = 0; iR < vA.Count; iR++)
          {
            vDest[iR] = vA[iR] + vB[iR];
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        blRet = false;
      }
      return (blRet);
    }

    /******************************************************************/
    /*	引数	CMathVector vA--被減数								*/
    /*			CMathVector vB--減数								*/
    /*	戻り値	CMathVector ---エラーの場合はnull					*/
    /*	解説	２つのベクトルの減算の演算を行う。					*/
    /*																*/
    /******************************************************************/
    public CMathVector VectorSub(CMathVector vA, CMathVector vB)
    {
      CMathVector vRet = null;
      ClearError();

      try
      {
        // Same rules as VectorAdd, computing vA minus vB.
        if (vA.Count == vB.Count)
        {
          vRet = new CMathVector(vA.Count);
          for (int iR = 0; iR < vA.Count; iR++)
          {
            vRet[iR] = vA[iR] - vB[iR];
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        vRet = null;
      }
      return (vRet);
    }

    /*********************CMathVector参照型の引数を取る場合***********************/
    public bool VectorSub(ref CMathVector vDest, CMathVector vA, CMathVector vB)
    {
      bool blRet = true;
      ClearError();
      try
      {
        if (vA.Count == vB.Count)
        {
          for (int iR = 0; iR < vA.Count; iR++)
          {
            vDest[iR] = vA[iR] - vB[iR];
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        blRet = false;
      }
      return (blRet);
    }

    /*****************************************/
    /*	VectorCopyの戻り値型　　　　　　　　*/
    /*	引数  CMathVector vDest        */
    /*	     			 コピーされる先のベクトル*/
    /*	     CMathVector vSrc          */
    /*      			 コピー元のベクトル  */
    /*	戻り値  エラーの場合はfalseを返す    */
    /*  解説  vDestの要素数がvSrcのそれより小さい     */
    /*     　場合は範囲を越えた要素はコピーされない              */
    /******************************************/
    public bool VectorCopy(ref CMathVector vDest, CMathVector vSrc)
    {
      bool retValue = true;
      ClearError();

      try
      {
        int iDestCount;
        int iSrcCount;
        int iCount;

        // Copies the first min(source, destination) elements. E.g. 5 into 3 copies 3 elements; 3
        // into 5 copies 3 and leaves the last 2 as they were.
        iDestCount = vDest.Count;
        iSrcCount = vSrc.Count;

        //ベクトルの大きさがコピー先のベクトル以下の場合はそのままコピーする
        if (iDestCount >= iSrcCount)
        {
          for (iCount = 0; iCount < iSrcCount; iCount++)
          {
            vDest[iCount] = vSrc[iCount];
          }
        }
        else
        {
          //ベクトルの大きさがコピー先のベクトルより大きい場合はコピー先の
          //ベクトルを越えた要素をコピーしない
          for (iCount = 0; iCount < iDestCount; iCount++)
          {
            vDest[iCount] = vSrc[iCount];
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        retValue = false;
      }
      return (retValue);
    }

  }
}
