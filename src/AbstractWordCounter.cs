/*
 * Base for the per-format counters: count resets a CountObject, takes the subclass's text from
 * extractContent and tallies it with addTextCounts. StatusText1 both guards the run and reports
 * its outcome. An object already marked 已统计 is skipped, and a 出错跳过 mark set during extraction
 * survives. addTextCounts adds onto existing totals, so engine figures and OCR text can be merged.
 * wordCount zeroes the text counts first but leaves PageCount alone.
 */
using WordCount.Tools;

namespace WordCount
{
    /// <summary>
    /// 各统计器的基类：extractContent 取出文字，count 按文字计数。
    /// 计数口径与 WPS 引擎 ComputeStatistics 的各项一致，两条路线的结果可以对比：
    /// 东亚字符（中日文字、假名、中文及全角标点）每个记 1 个中文字符；
    /// 既非空白也非东亚字符的连续一段记 1 个非中文单词；字数是两者之和；
    /// 字符数不计空白，计空格的字符数只不计换行；段落数是非空行的行数。
    /// </summary>
    public abstract class AbstractWordCounter
    {
        public abstract string extractContent(CountObject co, Progressor<string> progressWatcher);

        public virtual void count(CountObject co, Progressor<string> progressWatcher)
        {
            // Only 已统计 returns early, so a later run re-counts rows that are new or marked 出错跳过.
            if (co.StatusText1 == "已统计") return;

            // The reset comes before extraction, so a PageCount or error status that
            // extractContent sets is kept.
            co.clearState();
            string content = extractContent(co, progressWatcher);
            if (!string.IsNullOrEmpty(content)) wordCount(co, content, progressWatcher);
            else if (co.StatusText1 != "出错跳过") co.StatusText1 = "未提取到文字";
            // Every outcome except an error ends as 已统计, which makes the guard at the top skip
            // this object on the next run.
            if (co.StatusText1 != "出错跳过") co.StatusText1 = "已统计";
        }

        // 按文字重新计数（页数不动）
        protected void wordCount(CountObject co, string text, Progressor<string> progressWatcher)
        {
            progressWatcher.Report("正在统计字数…");
            // PageCount is left as extractContent set it, for example from a PDF's page count.
            co.TotalWordCount = co.CharacterCount = co.CharacterCountWithSpaces = co.ParagraphCount = 0;
            co.ChineseCharacterCount = co.ChineseCharacterCountWithSpace = co.NonAsianWordCount = 0;
            addTextCounts(co, text);
        }

        // 在已有计数上累加这段文字的计数（如 OCR 文字补充到引擎结果上）
        protected void addTextCounts(CountObject co, string text)
        {
            // Example: "Hi 你好\r\n\r\nok" gives 2 Chinese characters and 2 words, so a total of 4,
            // with 6 characters, 7 with spaces and 2 paragraphs.
            int asian = 0, words = 0, chars = 0, withSpaces = 0, paragraphs = 0;
            bool inWord = false, lineHasText = false;
            // The appended newline closes the last line, so text without a final break still
            // counts its last paragraph; the extra character itself adds to no count.
            foreach (char c in text + "\n")
            {
                // In \r\n the second break finds lineHasText already false, so a CRLF line counts
                // once and blank lines count none.
                if (c == '\r' || c == '\n')
                {
                    if (lineHasText) paragraphs++;
                    inWord = lineHasText = false;
                    continue;
                }
                // Spaces and tabs are counted here, but line breaks are not, since they were
                // skipped above.
                withSpaces++;
                if (char.IsWhiteSpace(c))
                {
                    inWord = false;
                    continue;
                }
                chars++;
                lineHasText = true;
                // Each East Asian character counts alone and ends a run, so "abc中def" gives 1
                // Chinese character and 2 words.
                if (IsEastAsian(c))
                {
                    asian++;
                    inWord = false;
                }
                else if (!inWord)
                {
                    words++;
                    inWord = true;
                }
            }
            co.ChineseCharacterCount += asian;
            // The "with space" Chinese count receives the same number; no spaces are added to it.
            co.ChineseCharacterCountWithSpace += asian;
            co.NonAsianWordCount += words;
            co.TotalWordCount += asian + words;
            co.CharacterCount += chars;
            co.CharacterCountWithSpaces += withSpaces;
            co.ParagraphCount += paragraphs;
        }

        // 中日韩文字及符号、假名、兼容汉字、竖排及兼容标点、全角/半角字符
        private static bool IsEastAsian(char c)
        {
            // These are tests on UTF-16 code units, so a character outside the Basic Multilingual
            // Plane arrives as two surrogates outside every range and counts as two characters of
            // a non-Chinese word.
            return (c >= '\u2E80' && c <= '\u9FFF') || (c >= '\uF900' && c <= '\uFAFF')
                || (c >= '\uFE30' && c <= '\uFE4F') || (c >= '\uFF00' && c <= '\uFFEF');
        }

        protected bool IsOcrOn()
        {
            // Only the exact value 1 turns OCR on.
            return IniHelper.GetValue("OCR", "0") == "1";
        }
    }
}
