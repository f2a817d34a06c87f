using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;

namespace OBLENIA
{
    public partial class clsTemplateLabelXmlwork
    {
        #region Text lines
        /// <summary>
        /// Breaks the text into lines of at most pintWidth characters, at spaces where it can, and
        /// joins them with "\r\n". A width of 0 or less leaves the text as one line.
        /// </summary>
        public string WordWrap(string pstrText, int pintWidth, float pfltFontSize)
        {
            if (string.IsNullOrEmpty(pstrText) || pintWidth <= 0)
            {
                return pstrText;
            }
            StringBuilder lsbLines = new StringBuilder();
            string lstrLine = string.Empty;
            foreach (string lstrWord in pstrText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string lstrRest = lstrWord;
                while (lstrRest.Length > 0)
                {
                    string lstrJoined = lstrLine.Length == 0 ? lstrRest : lstrLine + " " + lstrRest;
                    if (lstrJoined.Length <= pintWidth)
                    {
                        lstrLine = lstrJoined;
                        lstrRest = string.Empty;
                    }
                    else if (lstrLine.Length > 0)
                    {
                        lsbLines.Append(lstrLine).Append("\r\n");
                        lstrLine = string.Empty;
                    }
                    else
                    {
                        lsbLines.Append(lstrRest.Substring(0, pintWidth)).Append("\r\n");
                        lstrRest = lstrRest.Substring(pintWidth);
                    }
                }
            }
            return lsbLines.Append(lstrLine).ToString();
        }

        /// <summary>
        /// Each occurrence of the field's line break text starts a new line: "AB|12" with "|"
        /// gives "AB\r\n12". An empty line break text leaves the value as one line.
        /// </summary>
        public string LineBreakByChar(string pstrText, string pstrBreakChars, float pfltFontSize)
        {
            if (string.IsNullOrEmpty(pstrText) || string.IsNullOrEmpty(pstrBreakChars))
            {
                return pstrText;
            }
            return pstrText.Replace(pstrBreakChars, "\r\n");
        }
        #endregion

        #region Check digits
        /// <summary>
        /// True for 12 digits whose last is the UPC-A check digit of the first 11: weights 3 and 1
        /// from the right, and the digit that brings the sum to a multiple of 10.
        /// </summary>
        public bool ValidateChecksumDigit(string pstrValue)
        {
            if (pstrValue == null || pstrValue.Length != 12 || !pstrValue.All(char.IsDigit))
            {
                return false;
            }
            char[] reversed = pstrValue.Substring(0, 11).ToArray().Reverse().ToArray();
            int check = Enumerable.Range(0, reversed.Length).Sum(g => (reversed[g] - '0') * ((g % 2) == 0 ? 3 : 1));
            return (10 - (check % 10)) % 10 == pstrValue[11] - '0';
        }

        /// <summary>
        /// Interleaved 2 of 5 encodes digits in pairs: a value of digits only is accepted, and an
        /// odd count gets a leading 0 in pstrResult.
        /// </summary>
        public bool ValidateBarCodeInterChecksumDigit(string pstrValue, out string pstrResult)
        {
            pstrResult = pstrValue;
            if (string.IsNullOrEmpty(pstrValue) || !pstrValue.All(char.IsDigit))
            {
                return false;
            }
            if (pstrValue.Length % 2 != 0)
            {
                pstrResult = "0" + pstrValue;
            }
            return true;
        }
        #endregion

        #region Resize image
        /// <summary>
        /// Draws the image onto a new bitmap of the given size.
        /// </summary>
        public Bitmap ResizeImage(Image pimgSource, int pintWidth, int pintHeight)
        {
            Bitmap lbmpResized = new Bitmap(pintWidth, pintHeight);
            using (Graphics graphics = Graphics.FromImage(lbmpResized))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(pimgSource, 0, 0, pintWidth, pintHeight);
            }
            return lbmpResized;
        }
        #endregion
    }
}
