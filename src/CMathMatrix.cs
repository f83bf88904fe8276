/*
 * Holds dense matrices of doubles in a bounds-checked two-dimensional array, with arithmetic as
 * instance methods that take both operands as arguments and use the receiving object only to hold
 * the latest error text. Each operation comes in a pair: one allocates and returns a new matrix or
 * null, the other writes into a caller-supplied destination and returns a success flag. The
 * allocating transpose and both allocating inversions delegate to their ref forms. Element access
 * outside the bounds, or on a disabled matrix, reads 0 and drops writes, so a mis-sized
 * destination is absorbed silently. Inversion is offered both by elimination on an augmented
 * matrix (MatrixInv) and by LU factorisation with substitution (MatrixInv2), the latter
 * overwriting its input.
 */
using System;

namespace nsLorsaVio
{
  public class CMathMatrix
  {
    #region "コンストラクタ"
    /// <summary>
    /// Leaves the matrix disabled with no storage until Rows and Columns are both set positive;
    /// until then reads return 0 and writes are ignored.
    /// </summary>
    public CMathMatrix()
    {
      m_blEnabled = false;
    }

    public CMathMatrix(int iRows, int iCols)
    {
      // A negative size yields a disabled matrix with zero counts; a size of 0 is accepted and
      // enabled but holds no elements.
      if (iRows < 0 || iCols < 0)
      {
        m_blEnabled = false;
        return;
      }

      m_adMatrix = new double[iRows, iCols];
      m_iRows = iRows;
      m_iColumns = iCols;
      m_blEnabled = true;
    }
    #endregion

    /// <summary>
    /// Every public operation begins with ClearError, so ErrorMessage reflects only the most recent
    /// call on this instance.
    /// </summary>
    private void SetError(string szErrorMessage)
    {
      m_szErrorMessage = szErrorMessage;
    }

    public void ClearError()
    {
      SetError("");
    }

    public string ErrorMessage
    {
      get { return m_szErrorMessage; }
    }

    /*		行列				*/
    private double[,] m_adMatrix;

    /*		行数				*/
    private int m_iRows;

    /*		列数				*/
    private int m_iColumns;

    /*		行列有効フラグ		*/
    private bool m_blEnabled;

    /*		エラーメッセージ	*/
    private string m_szErrorMessage = "";

    public int Rows
    {
      // When both sizes are positive the storage is reallocated at those sizes, which zeroes
      // every element.
      set
      {
        m_iRows = value;
        // With Columns still 0, as after the default constructor, only the count is stored; e.g.
        // Rows = 3 then Columns = 4 allocates a 3x4 zero matrix on the second assignment. A value
        // of 0 or less keeps the old storage and enabled flag while the indexer bounds against the
        // new count.
        if (m_iRows > 0 && m_iColumns > 0)
        {
          m_adMatrix = new double[m_iRows, m_iColumns];
          m_blEnabled = true;
        }
      }
      get { return m_iRows; }
    }

    public int Columns
    {
      // As with Rows, any existing contents are cleared to zero.
      set
      {
        m_iColumns = value;
        if (m_iRows > 0 && m_iColumns > 0)
        {
          m_adMatrix = new double[m_iRows, m_iColumns];
          m_blEnabled = true;
        }
      }
      get { return m_iColumns; }
    }

    /********************************************************************/
    /*																	*/
    /*	引数	 int iRows				-- 行インデックス				*/
    /*			 int iColumns			-- 列インデックス				*/
    /*	返値	 double					-- 該当行列の要素				*/
    /*	解説	 指定した行・列の要素を取得・設定する					*/
    /*																	*/
    /********************************************************************/
    public double this[int iRows, int iColumns]
    {
      // Reads outside 0..Rows-1 by 0..Columns-1, or on a disabled matrix, yield 0 instead of
      // throwing, so callers see a zero-padded matrix.
      get
      {
        double dValue = 0.0;
        if (m_blEnabled)
        {
          if (iRows >= 0 && iRows < m_iRows && iColumns >= 0 && iColumns < m_iColumns)
          {
            dValue = m_adMatrix[iRows, iColumns];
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
      // Writes outside the bounds or on a disabled matrix are dropped without setting an error.
      set
      {
        if (m_blEnabled)
        {
          if (iRows >= 0 && iRows < m_iRows && iColumns >= 0 && iColumns < m_iColumns)
          {
            m_adMatrix[iRows, iColumns] = value;
          }
        }
      }
    }

    /// <summary>
    /// False only after the default or negative-size constructor, until both sizes are set
    /// positive.
    /// </summary>
    public bool EnabledMatrix { get { return m_blEnabled; } }

    /******************************************************************/
    /*																*/
    /*	引数	CMathMatrix mMA--被加数								*/
    /*			CMathMatrix mMB--加数								*/
    /*	戻り値	CMathMatrix ---エラーの場合はnull					*/
    /*	解説	２つの行列の加算の演算を行う。						*/
    /*																*/
    /******************************************************************/
    /*************************引数型の値を取る場合*************/
    public CMathMatrix MatrixAdd(CMathMatrix mMA, CMathMatrix mMB)
    {
      // Returns a new element-wise sum, or null when the shapes differ (ErrorMessage then stays
      // empty) or when an argument is null and the access throws.
      CMathMatrix mRet = null;
      ClearError();
      try
      {
        int iRow;
        int iColumn;
        int iMaxRow = mMA.Rows;
        int iMaxColumn = mMA.Columns;


        if (iMaxRow == mMB.Rows && iMaxColumn == mMB.Columns)
        {
          mRet = new CMathMatrix(iMaxRow, iMaxColumn);
          for (iRow = 0; iRow < iMaxRow; iRow++)
          {
            for (iColumn = 0; iColumn < iMaxColumn; iColumn++)
            {
              mRet[iRow, iColumn] = mMA[iRow, iColumn] + mMB[iRow, iColumn];
            }
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /*********************CMathMatrix参照型の引数を取る場合***********************/
    public bool MatrixAdd(ref CMathMatrix mDest, CMathMatrix mMA, CMathMatrix mMB)
    {
      // Writes through mDest's indexer, so a smaller mDest keeps only the overlapping part and a
      // larger one keeps its other elements; differing operand shapes write nothing and still
      // return true.
      bool blRet = true;
      ClearError();
      try
      {
        int iRow;
        int iColumn;
        int iMaxRow = mMA.Rows;
        int iMaxColumn = mMA.Columns;

        if (iMaxRow == mMB.Rows && iMaxColumn == mMB.Columns)
        {
          for (iRow = 0; iRow < iMaxRow; iRow++)
          {
            for (iColumn = 0; iColumn < iMaxColumn; iColumn++)
            {
              mDest[iRow, iColumn] = mMA[iRow, iColumn] + mMB[iRow, iColumn];
            }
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
    /*	引数	CMathMatrix mMA--被減数								*/
    /*			CMathMatrix mMB--減数								*/
    /*	戻り値	CMathMatrix ---エラーの場合はnull					*/
    /*	解説	２つの行列の減算の演算を行う。						*/
    /*																*/
    /******************************************************************/
    public CMathMatrix MatrixSub(CMathMatrix mMA, CMathMatrix mMB)
    {
      // Computes mMA minus mMB element by element, returning null under the same conditions as
      // MatrixAdd.
      CMathMatrix mRet = null;
      ClearError();

      try
      {
        int iRow;
        int iColumn;
        int iMaxRow = mMA.Rows;
        int iMaxColumn = mMA.Columns;

        if ((iMaxRow == mMB.Rows) && (iMaxColumn == mMB.Columns))
        {
          mRet = new CMathMatrix(mMA.Rows, mMA.Columns);
          for (iRow = 0; iRow < iMaxRow; iRow++)
          {
            for (iColumn = 0; iColumn < iMaxColumn; iColumn++)
            {
              mRet[iRow, iColumn] = mMA[iRow, iColumn] - mMB[iRow, iColumn];
            }
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /*********************CMathMatrix参照型の引数を取る場合***********************/
    public bool MatrixSub(ref CMathMatrix mDest, CMathMatrix mMA, CMathMatrix mMB)
    {
      // Same destination rules as the ref form of MatrixAdd, writing the difference mMA minus mMB.
      bool blRet = true;
      ClearError();
      try
      {
        int iRow;
        int iColumn;
        int iMaxRow = mMA.Rows;
        int iMaxColumn = mMA.Columns;

        if (iMaxRow == mMB.Rows && iMaxColumn == mMB.Columns)
        {
          for (iRow = 0; iRow < iMaxRow; iRow++)
          {
            for (iColumn = 0; iColumn < iMaxColumn; iColumn++)
            {
              mDest[iRow, iColumn] = mMA[iRow, iColumn] - mMB[iRow, iColumn];
            }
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
    /*	引数	CMathMatrix mMA--被乗数								*/
    /*			CMathMatrix mMB--乗数								*/
    /*	戻り値	CMathMatrix ---エラーの場合はnull					*/
    /*	解説	２つの行列の乗算の演算を行う。						*/
    /*																*/
    /******************************************************************/
    public CMathMatrix MatrixMult(CMathMatrix mMA, CMathMatrix mMB)
    {
      // Row-by-column product: an m x k times a k x n input gives an m x n result, each entry
      // summing k products; mismatched inner sizes give null with no message.
      CMathMatrix mRet = null;
      ClearError();
      try
      {
        int iR, iC, iW;
        double dSum;
        int iMaxMARow = mMA.Rows;
        int iMaxMAColumn = mMA.Columns;
        int iMaxMBRow = mMB.Rows;
        int iMaxMBColumn = mMB.Columns;

        if (iMaxMAColumn == iMaxMBRow)
        {
          mRet = new CMathMatrix(iMaxMARow, iMaxMBColumn);
          for (iR = 0; iR < iMaxMARow; iR++)
          {
            for (iC = 0; iC < iMaxMBColumn; iC++)
            {
              dSum = 0.0;
              // For example, row (1, 2) times column (3, 4) gives 1*3 + 2*4 = 11.
              for (iW = 0; iW < iMaxMAColumn; iW++)
              {
                dSum = dSum + mMA[iR, iW] * mMB[iW, iC];
              }
              mRet[iR, iC] = dSum;
            }
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /*********************CMathMatrix参照型の引数を取る場合***********************/
    public bool MatrixMult(ref CMathMatrix mDest, CMathMatrix mMA, CMathMatrix mMB)
    {
      // mDest should be mMA.Rows by mMB.Columns, since entries outside it are dropped. It must not
      // be mMA or mMB, because entries already written would feed later sums.
      bool blRet = true;
      ClearError();
      try
      {
        int iR, iC, iW;
        double dSum;
        int iMaxMARow = mMA.Rows;
        int iMaxMAColumn = mMA.Columns;
        int iMaxMBRow = mMB.Rows;
        int iMaxMBColumn = mMB.Columns;

        if (iMaxMAColumn == iMaxMBRow)
        {
          for (iR = 0; iR < iMaxMARow; iR++)
          {
            for (iC = 0; iC < iMaxMBColumn; iC++)
            {
              dSum = 0.0;
              for (iW = 0; iW < iMaxMAColumn; iW++)
              {
                dSum = dSum + mMA[iR, iW] * mMB[iW, iC];
              }
              mDest[iR, iC] = dSum;
            }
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
    /*	引数	CMathMatrix mMA--除数								*/
    /*			CMathMatrix mMB--被除数								*/
    /*	戻り値	CMathMatrix ---エラーの場合はnull					*/
    /*	解説	２つの行列の除算の演算を行う。						*/
    /*			mMB に左からmMAの逆行列をかけた行列が返ってくる		*/
    /*																*/
    /******************************************************************/
    public CMathMatrix MatrixDiv(CMathMatrix mMA, CMathMatrix mMB)
    {
      // Returns the inverse of mMA multiplied on the left of mMB; mMA must be square with at least
      // 2 rows and as many columns as mMB has rows, otherwise null with no message.
      CMathMatrix mRet = null;
      CMathMatrix mInv = null;
      ClearError();

      try
      {
        if (mMA.Rows == mMA.Columns && mMA.Columns >= 2 && (mMA.Columns == mMB.Rows))
        {
          mInv = this.MatrixInv(mMA);
          if (mInv != null)
          {
            // When inversion fails mRet stays null and ErrorMessage keeps MatrixInv's text,
            // because MatrixMult is not reached to clear it.
            mRet = this.MatrixMult(mInv, mMB);
          }
        }

      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /*********************CMathMatrix参照型の引数を取る場合***********************/
    public bool MatrixDiv(ref CMathMatrix mDest, CMathMatrix mMA, CMathMatrix mMB)
    {
      ClearError();
      bool blRet = true;
      bool blRet2 = true;
      CMathMatrix mInv = new CMathMatrix(mMA.Rows, mMA.Columns);

      try
      {
        // If this shape check fails, blRet2 keeps its initial true, so the call returns true
        // without touching mDest.
        if (mMA.Rows == mMA.Columns && mMA.Columns >= 2 && (mMA.Columns == mMB.Rows))
        {
          // The multiply runs only when the inversion succeeded; otherwise MatrixInv's message
          // stays and the call returns false.
          blRet2 = this.MatrixInv(ref mInv, mMA);
          if (blRet2)
          {
            blRet2 = this.MatrixMult(ref mDest, mInv, mMB);
          }
        }
        if (blRet2 == false)
        {
          blRet = false;
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        blRet = false;
      }
      return (blRet);
    }


    /***************************************/
    /*	MatrixTransの戻り値型			   */
    /*	引	 数  CMathMatrix mMA        */
    /*	                転置を掛ける元の行列*/
    /*						入力値として不正な場合*/
    /*                           はnullを返す*/
    /*	　戻り値はCMathMatrix型			   */
    /*	解	 説  入力値を転置した結果を返す*/
    /***************************************/
    public CMathMatrix MatrixTrans(CMathMatrix mMA)
    {
      // Allocating Columns x Rows means every write made by the ref form lands in range.
      CMathMatrix mRet = null;
      ClearError();

      try
      {
        mRet = new CMathMatrix(mMA.Columns, mMA.Rows);

        if (!this.MatrixTrans(ref mRet, mMA))
        {
          mRet = null;
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /***************************************/
    /*	MatrixTransの戻り値型			   */
    /*	引	 数  CMathMatrix mMA        */
    /*	                転置を掛ける元の行列  */
    /*	                CMathMatrix mDest      */
    /*                   返り値用の行列      */
    /*	解	 説  入力値を転置した結果を返す*/
    /***************************************/
    public bool MatrixTrans(ref CMathMatrix mDest, CMathMatrix mMA)
    {
      // mDest should be at least mMA.Columns by mMA.Rows; entries falling outside it are dropped
      // and the call still returns true.
      bool blRet = true;
      ClearError();

      try
      {
        int iRow;
        int iColumn;
        int iMaxMARow = mMA.Rows;
        int iMaxMAColumn = mMA.Columns;

        for (iRow = 0; iRow < iMaxMARow; iRow++)
        {
          for (iColumn = 0; iColumn < iMaxMAColumn; iColumn++)
          {
            // Element (r, c) of the source becomes (c, r); for a 2x3 input, element (0, 2) lands
            // at (2, 0) of the 3x2 result.
            mDest[iColumn, iRow] = mMA[iRow, iColumn];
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
    /*	MatrixCopyの戻り値型　　　　　　　　*/
    /*	引数  CMathMatrix mDestMatrix        */
    /*	     			 コピーされる先の行列*/
    /*	     CMathMatrix mSrcMatrix          */
    /*      			 コピー元の行列      */
    /*	戻り値  エラーの場合はfalseを返す    */
    /*  解説  mDestMatrixの行と列値がmSrcMatrixのそれより小さい */
    /*     　場合は範囲を越えた要素はコピーされない              */
    /******************************************/
    public bool MatrixCopy(ref CMathMatrix mDestMatrix, CMathMatrix mSrcMatrix)
    {
      // Copies only the overlap in rows and columns taken together. For example, a 3x2 source into
      // a 2x3 destination copies the 2x2 overlap and leaves destination column 2 as it was.
      bool retValue = true;
      ClearError();

      try
      {
        int iDestRows;
        int iDestColumns;
        int iSrcRows;
        int iSrcColumns;

        int i, j;

        iDestRows = mDestMatrix.Rows;
        iDestColumns = mDestMatrix.Columns;
        iSrcRows = mSrcMatrix.Rows;
        iSrcColumns = mSrcMatrix.Columns;

        //行列の大きさがコピー先の行列以下の場合はそのままコピーする
        if (iDestRows >= iSrcRows && iDestColumns >= iSrcColumns)
        {
          for (i = 0; i < iSrcRows; i++)
          {
            for (j = 0; j < iSrcColumns; j++)
            {
              mDestMatrix[i, j] = mSrcMatrix[i, j];
            }
          }
        }
        else
        {
          //行列の大きさがコピー先の行列より大きい場合はコピー先の行列を
          //越えた要素をコピーしない
          for (i = 0; i < iDestRows && i < iSrcRows; i++)
          {
            for (j = 0; j < iDestColumns && j < iSrcColumns; j++)
            {
              mDestMatrix[i, j] = mSrcMatrix[i, j];
            }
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


    /*****************************************/
    /*	                                     */
    /*	MatrixInvの戻り値型		             */
    /*	引	   数 CMathMatrix mMA	         */
    /*                  逆行列をかける元の行列*/
    /*						入力値として不正な場合は*/
    /*                           nullを返す  */
    /*	戻り値  CMathMatrix型		         */
    /*	解	   説 入力値の逆行列を返す       */
    /*****************************************/
    public CMathMatrix MatrixInv(CMathMatrix mMA)
    {
      //戻り値域の初期化
      CMathMatrix mRet = null;
      // The result is allocated at mMA's own size; if the ref form fails, null is returned and its
      // message is kept.
      ClearError();

      try
      {
        mRet = new CMathMatrix(mMA.Rows, mMA.Columns);

        if (!this.MatrixInv(ref mRet, mMA))//参照型
        {
          mRet = null;
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /*****************************************/
    /*	                                     */
    /*	MatrixInvの戻り値型		             */
    /*	引	   数 CMathMatrix mDest	         */
    /*                  逆行列の格納先       */
    /*	           CMathMatrix mMA	         */
    /*                  逆行列をかける元の行列*/
    /*						入力値として不正な場合は*/
    /*                           falseを返す */
    /*	戻り値  bool型		                 */
    /*	解	   説 入力値の逆行列を掃き出し法で求める */
    /*****************************************/
    public bool MatrixInv(ref CMathMatrix mDest, CMathMatrix mMA)
    {
      // Runs Gauss-Jordan elimination on the augmented matrix [A | I]: each pivot row is scaled to
      // 1 and its column is cleared in every other row, leaving [I | A^-1], whose right half is
      // copied to mDest. E.g. diag(2, 4) becomes rows (1, 0, 0.5, 0) and (0, 1, 0, 0.25), giving
      // diag(0.5, 0.25).
      bool retValue = true;
      ClearError();

      try
      {
        CMathMatrix mCal;

        bool blChanged = false;

        //２行２列で行列式の値が０の場合は計算しない
        if (this.MatrixCheckInv2Dim(mMA))
        {
          if (mMA.Rows >= 2 && mMA.Columns >= 2 && mMA.Rows == mMA.Columns)
          {

            // Twice the columns hold the identity beside A, and the one extra row stays zero; the
            // pivot-row skip below can land on that row.
            mCal = new CMathMatrix(mMA.Rows + 1, mMA.Columns * 2);
            this.MatrixCopy(ref mCal, mMA);

            //単位行列を対象の行列の右側にくっつける
            for (int i = 0; i < mMA.Rows; i++)
            {
              for (int j = mMA.Columns; j < mMA.Columns * 2; j++)
              {
                // Column j = Columns + i is the diagonal of the appended identity; e.g. for a 3x3
                // input, row 1 gets its 1 at column 4.
                if (j - i == mMA.Columns)
                {
                  mCal[i, j] = 1;
                }
                else
                {
                  mCal[i, j] = 0;
                }
              }
            }


            //掃き出し法
            for (int e = 0; e < mMA.Rows; e++)
            {
              //対角上の要素が０かどうか調べる
              double dValue = mCal[e, e];

              // A pivot with magnitude 1E-10 or below is exchanged with the first lower row whose
              // entry in this column is above 1E-10; when there is none the elimination stops and
              // the call fails.
              for (int r = e + 1; r < mMA.Rows && !(Math.Abs(dValue) > LIBMath.MIN_HASU); r++)
              {
                if (Math.Abs(mCal[r, e]) > LIBMath.MIN_HASU)
                {
                  // The whole augmented row is exchanged, so the right half records the same row
                  // operation as the left.
                  for (int s = 0; s < mCal.Columns; s++)
                  {
                    double dSwap = mCal[e, s];
                    mCal[e, s] = mCal[r, s];
                    mCal[r, s] = dSwap;
                  }
                  dValue = mCal[e, e];
                }
              }
              if (!(Math.Abs(dValue) > LIBMath.MIN_HASU))
              {
                blChanged = false;
                break;
              }

              //列数ぶん計算して配列に代入する
              for (int s = 0; s < mCal.Columns; s++)
              {
                // After this division the pivot is 1, so subtracting dTemp times the pivot row
                // zeroes column e in each other row.
                mCal[e, s] = mCal[e, s] / dValue;
              }

              //行数ぶん計算して配列に代入する
              for (int d = 0; d < mMA.Columns; d++)
              {
                // Skips the pivot row by advancing d; when e is the last row, d moves onto the
                // extra zero row, where dTemp is 0 and the subtraction changes nothing.
                if (d == e)
                {
                  d++;
                }

                double dTemp = mCal[d, e];
                //列数ぶん計算して配列に代入する
                for (int s = 0; s < mCal.Columns; s++)
                {
                  mCal[d, s] = mCal[d, s] - dTemp * mCal[e, s];
                }
              }
              blChanged = true;
            }

            // Set only when every pivot passed.
            if (blChanged)
            {
              // Right-half columns Columns..2*Columns-1 map onto mDest columns 0..Columns-1.
              for (int d = 0; d < mMA.Rows; d++)
              {
                //列数ぶん計算して配列に代入する
                for (int s = mMA.Columns; s < mCal.Columns; s++)
                {
                  mDest[d, s - mMA.Columns] = mCal[d, s];
                }
              }
            }
            else
            {
              this.SetError("逆行列は計算できません");
              retValue = false;
            }
          }
          else
          {
            this.SetError("逆行列はできません");//異常
            retValue = false;
          }
        }
        else
        {
          this.SetError("逆行列はできません");//異常
          retValue = false;
        }
      }
      catch (System.Exception err)
      {
        this.SetError(err.Message);//異常
        retValue = false;
      }
      return (retValue);
    }



    //ＬＵ分解
    public double LU(int iN, CMathMatrix mA, out int[] aiIP)
    {
      // Factorises mA in place by elimination with scaled partial pivoting and returns its
      // determinant, or 0 when a row is all zero or a pivot is exactly 0. Rows are never moved:
      // aiIP[j] names the stored row acting as row j, so later code must read mA through aiIP.
      // E.g. [[1,2],[3,4]]: scales 1/2 and 1/4 give 0.5 and 0.75, so row 1 pivots and the sign
      // flips; multiplier 1/3 leaves 2 - 4/3 = 2/3; the determinant is -3 * 2/3 = -2.
      double dRet = 0.0;
      int iJ;
      int iT = iN;

      ClearError();
      aiIP = new int[iN];
      try
      {
        int iI, iR, iP;
        double dBig, dSum;
        CMathVector vV = new CMathVector(iN);

        dRet = 0.0;
        for (iI = 0; iI < iN; iI++)
        {
          aiIP[iI] = iI;
          dBig = 0.0;
          for (iT = 0; iT < iN; iT++)
          {
            dSum = Math.Abs(mA[iI, iT]);
            if (dSum > dBig)
            {
              dBig = dSum;
            }
          }
          if (dBig == 0.0)
          {
            SetError("LU分解できません");
            return (dRet);
          }
          // vV holds the reciprocal of each row's largest magnitude, so the pivot choice compares
          // entries relative to their own row's scale.
          vV[iI] = 1.0 / dBig;
        }
        dRet = 1.0;
        for (iI = 0; iI < iN; iI++)
        {
          // Starting at -1 makes sure the first candidate row is taken, since scaled magnitudes
          // are never negative.
          dBig = -1.0;
          for (iJ = iI; iJ < iN; iJ++)
          {
            iR = aiIP[iJ];
            dSum = Math.Abs(mA[iR, iI]) * vV[iR];
            if (dSum > dBig)
            {
              dBig = dSum;
              iT = iJ;
            }
          }
          iP = aiIP[iT];
          if (iT != iI)
          {
            aiIP[iT] = aiIP[iI];
            aiIP[iI] = iP;
            // Each exchange of permutation entries flips the determinant's sign.
            dRet = -dRet;
          }

          dBig = mA[iP, iI];
          dRet *= dBig;
          // dRet already includes this zero factor, so the break returns a determinant of 0
          // alongside the error text.
          if (dBig == 0.0)
          {
            SetError("LU分解できません");
            break;
          }

          for (iJ = iI + 1; iJ < iN; iJ++)
          {
            iR = aiIP[iJ];
            // Each multiplier is stored where the eliminated entry was, so the lower part holds L
            // with an implied unit diagonal and the upper part holds U.
            dSum = mA[iR, iI] = mA[iR, iI] / dBig;
            for (iT = iI + 1; iT < iN; iT++)
            {
              mA[iR, iT] = mA[iR, iT] - dSum * mA[iP, iT];
            }
          }
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        dRet = 0.0;
      }
      return (dRet);
    }

    /*****************************************/
    /*	                                     */
    /*	MatrixInv2の戻り値型		                 */
    /*	引	   数 CMathMatrix mMA	         */
    /*                  逆行列をかける元の行列*/
    /*						入力値として不正な場合は*/
    /*                           nullを返す  */
    /*	戻り値  CMathMatrix型			         */
    /*	解	   説 クラウト法入力値の逆行列を返す       */
    /*****************************************/
    public CMathMatrix MatrixInv2(CMathMatrix mMA)
    {
      //戻り値域の初期化
      CMathMatrix mRet = null;
      // Follows the same allocate-and-delegate pattern as MatrixInv, here over the LU route.
      ClearError();

      try
      {
        mRet = new CMathMatrix(mMA.Rows, mMA.Columns);
        if (!this.MatrixInv2(ref mRet, mMA))//参照型
        {
          mRet = null;
        }
      }
      catch (System.Exception err)
      {
        SetError(err.Message);
        mRet = null;
      }
      return (mRet);
    }

    /*****************************************/
    /*	                                     */
    /*	MatrixInv2の戻り値型		             */
    /*	引	   数 CMathMatrix mDest	         */
    /*                  逆行列の格納先       */
    /*	           CMathMatrix mMA	         */
    /*                  逆行列をかける元の行列*/
    /*						入力値として不正な場合は*/
    /*                           falseを返す */
    /*	戻り値  bool型		                 */
    /*	解	   説 ＬＵ分解により入力値の逆行列を求める */
    /*****************************************/
    public bool MatrixInv2(ref CMathMatrix mDest, CMathMatrix mMA)
    {
      // Builds the inverse one column at a time, first by forward substitution through the unit
      // lower factor on a permuted identity column, then by back substitution through the upper
      // factor. LU overwrites mMA with its factors, so the caller's matrix no longer holds its
      // original values, and mDest must be a separate matrix of the same size.
      bool retValue = true;
      int i, j, k, iN;
      double dSum;
      int[] aiIP;

      int iRows = mMA.Rows;

      ClearError();

      try
      {
        //ＬＵ分解	
        // Inversion goes ahead only when the determinant returned by LU is not judged zero; aiIP
        // is the permutation from that call.
        if (!LIBMath.CheckZero(this.LU(iRows, mMA, out aiIP)))
        {
          //逆行列計算
          for (i = 0; i < iRows; i++)
          {
            for (j = 0; j < iRows; j++)
            {
              // Position j of the right-hand side is 1 exactly when permuted row aiIP[j] is row i
              // of the identity.
              iN = aiIP[j];
              if (iN == i)
              {
                dSum = 1.0;
              }
              else
              {
                dSum = 0.0;
              }
              for (k = 0; k < j; k++)
              {
                dSum -= mMA[iN, k] * mDest[k, i];
              }
              mDest[j, i] = dSum;
            }
            for (j = iRows - 1; j >= 0; j--)
            {
              dSum = mDest[j, i];
              iN = aiIP[j];
              for (k = j + 1; k < iRows; k++)
              {
                dSum -= mMA[iN, k] * mDest[k, i];
              }
              // Divides by the U diagonal entry held in permuted row aiIP[j].
              mDest[j, i] = dSum / mMA[iN, j];
            }
          }
        }
        else
        {
          this.SetError("");//逆行列は計算できません
          retValue = false;
        }
      }
      catch (System.Exception err)
      {
        this.SetError(err.Message);
        retValue = false;
      }
      return (retValue);
    }

    //２行２列の行列のチェック
    private bool MatrixCheckInv2Dim(CMathMatrix mMA)
    {
      // Rejects only 2x2 matrices whose determinant ad - bc has magnitude below LIBMath.MIN_HASU,
      // e.g. [[1,2],[2,4]] gives 4 - 4 = 0; every other size passes and is left to the
      // elimination's own pivot test. It also clears ErrorMessage.
      bool retValue = true;
      ClearError();

      try
      {
        //２行２列の行列で行列式の値が０のときは逆行列を求められないとする
        if (mMA.Rows == 2 && mMA.Columns == 2 && Math.Abs((mMA[0, 0] * mMA[1, 1]) - mMA[0, 1] * mMA[1, 0]) < LIBMath.MIN_HASU)
        {
          retValue = false;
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
