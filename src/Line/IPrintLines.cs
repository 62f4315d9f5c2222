namespace EldaRex.Line {
    /// <summary>
    /// ממשק להדפסת שורות
    /// </summary>
    public interface IPrintLines {
        /// <returns>האם המדפסת יכולה לגזור</returns>
        bool CanCutPaper();
        /// <summary>
        /// הדפסה ללא שינוי שורה בסוף
        /// </summary>
        /// <param name="text">הטקסט שרוצים להדפיס</param>
        void Write(string text);
        /// <summary>
        /// כתיבת שורה אחת
        /// </summary>
        /// <param name="text">הטקסט שרוצים להדפיס בשורה</param>
        void WriteLine(string text);
        /// <summary>
        /// גזירת הנייר
        /// </summary>
        void CutPaper();
        void WaitPerLine();
        /// <summary>
        /// The interface itself fixes no call order for Open, Close and the write methods.
        /// </summary>
        void Open();
        void Close();
    }
}
