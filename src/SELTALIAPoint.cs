/*
 * Holds a mutable point of three double coordinates, plus an error message that is raised through
 * ErrorEvent whenever it is set to a non-empty text. ClearError stores an empty message, and no
 * event is raised for that.
 */
namespace nsLorsaVio {
    public class SELTALIAPoint {
        public double X {
            get {
                return m_dX;
            }

            set {
                m_dX = value;
            }
        }

        public double Y {
            get {
                return m_dY;
            }

            set {
                m_dY = value;
            }
        }

        public double Z {
            get {
                return m_dZ;
            }

            set {
                m_dZ = value;
            }
        }

        private double m_dX;
        private double m_dY;
        private double m_dZ;
        // 에러 메시지
        private string m_szErrorMessage = "";

        public string ErrorMessage {
            get {
                return m_szErrorMessage;
            }
        }

        /// <summary>
        /// Z is not assigned, so it keeps the field default of 0.
        /// </summary>
        public SELTALIAPoint() {
            m_dX = 0;
            m_dY = 0;
        }

        /// <summary>
        /// Z is not assigned, so a point built from two values has Z equal to 0.
        /// </summary>
        public SELTALIAPoint(double dX, double dY) {
            m_dX = dX;
            m_dY = dY;
        }

        public SELTALIAPoint(double dX, double dY, double dZ) {
            m_dX = dX;
            m_dY = dY;
            m_dZ = dZ;
        }

        public void ClearError() {
            SetError("");
        }

        /// <summary>
        /// The message is stored first, so handlers reading ErrorMessage see the new text.
        /// </summary>
        private void SetError(string szMessage) {
            m_szErrorMessage = szMessage;
            if (szMessage.Length > 0) {
                OnErrorEvent(szMessage);
            }
        }

        public delegate void ErrorEventHandler(string szErrorMessage);
        public event ErrorEventHandler ErrorEvent;
        /// <summary>
        /// With no subscribers, ErrorEvent is null and nothing is raised.
        /// </summary>
        void OnErrorEvent(string szErrorMessage) {
            if (ErrorEvent != null) {
                ErrorEvent(szErrorMessage);
            }
        }
    }
}
