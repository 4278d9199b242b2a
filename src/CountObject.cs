/*
 * Holds one row of the file list: the path, the counts a counter fills in, and a status string
 * that the counting flow both reads and writes to decide whether to skip or mark the file.
 */
namespace WordCount
{
    /// <summary>
    /// 文件列表里的一项：一个文件及其统计结果。
    /// </summary>
    public class CountObject
    {
        public string FilePathName { get; set; }
        public int PageCount { get; set; }
        public int TotalWordCount { get; set; }
        public int CharacterCount { get; set; }
        public int CharacterCountWithSpaces { get; set; }
        public int ParagraphCount { get; set; }
        public int ChineseCharacterCount { get; set; }
        public int ChineseCharacterCountWithSpace { get; set; }
        public int NonAsianWordCount { get; set; }
        public string StatusText1 { get; set; }
        public string OcrText { get; set; }

        // 设置 INCLUDE_EXTRAS=1 时，脚注、尾注等附加内容也计入
        public bool IncludeExtras
        {
            // config.ini is read again on every access, so an edit takes effect without a restart;
            // only the exact value 1 enables it.
            get { return IniHelper.GetValue("INCLUDE_EXTRAS", "0") == "1"; }
        }

        public void clearState()
        {
            // Everything except FilePathName is cleared.
            PageCount = TotalWordCount = CharacterCount = CharacterCountWithSpaces = ParagraphCount = 0;
            ChineseCharacterCount = ChineseCharacterCountWithSpace = NonAsianWordCount = 0;
            StatusText1 = "";
            OcrText = "";
        }
    }
}
