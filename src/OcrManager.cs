/*
 * Runs OCR on one image: it saves the image as a temporary PNG, runs the configured tesseract
 * executable with output to stdout, and returns the trimmed text. The temporary file is deleted
 * whether or not recognition succeeds. getInstance hands out one shared instance.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using WordCount.Tools;

namespace WordCount
{
    /// <summary>
    /// 图片文字识别：把图片交给 tesseract 程序（设置 TESSERACT，默认 tesseract；语言 chi_sim+eng）。
    /// 识别失败时抛出，由调用方记日志后继续下一张。
    /// </summary>
    public class OcrManager
    {
        private static readonly OcrManager instance = new OcrManager();

        public static OcrManager getInstance()
        {
            return instance;
        }

        public string doOCR(Image img, Progressor<string> progressWatcher, string filePath)
        {
            // A GUID in the name keeps concurrent calls from sharing a file.
            string png = Path.Combine(Path.GetTempPath(), "ocr_" + Guid.NewGuid().ToString() + ".png");
            try
            {
                img.Save(png, ImageFormat.Png);
                ProcessStartInfo psi = new ProcessStartInfo(IniHelper.GetValue("TESSERACT", "tesseract"),
                    "\"" + png + "\" stdout -l chi_sim+eng");
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.StandardOutputEncoding = Encoding.UTF8;
                using (Process p = Process.Start(psi))
                {
                    // stderr is read asynchronously while stdout is read to the end, so a full
                    // stderr pipe cannot block the child and leave both processes waiting.
                    var err = p.StandardError.ReadToEndAsync();
                    string text = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    // A non-zero exit throws with tesseract's stderr text; filePath is used only
                    // in this message.
                    if (p.ExitCode != 0)
                        throw new Exception("tesseract 识别失败（" + filePath + "）：" + err.Result.Trim());
                    return text.Trim();
                }
            }
            finally
            {
                // A failure to delete is swallowed, so it cannot replace the returned text or the
                // exception in flight.
                try { File.Delete(png); } catch { }
            }
        }
    }
}
