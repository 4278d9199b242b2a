/*
 * Counts the words of an OFD package by opening it as a zip archive, pulling the contents of
 * TextCode elements out of each .xml entry, and adding one cleaned line per entry that has text.
 * When OCR is on, the archive is opened a second time and its image entries are recognized, with
 * that text appended after the XML text. extractContent decides what counts as failure: an
 * archive-read error or any other exception marks the count object "出错跳过", logs the error and
 * returns null. ocrImages logs its own errors per image and overall, so an OCR problem only costs
 * text. Both methods report progress through the shared progressWatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using WordCount;
using WordCount.Tools;

namespace WordCount_DRADATO
{
    /// <summary>
    /// OFD (GB/T 33190) 字数统计。
    ///
    /// OFD 本质是一个 zip，文字在其中 XML 文件的 TextCode 元素里。
    /// </summary>
    class OfdCounter : AbstractWordCounter
    {
        /// <summary>
        /// Returns the joined text codes of every XML entry, plus OCR text when enabled, or null when
        /// the archive cannot be read, the whole run fails, or nothing was found; on failure
        /// StatusText1 is set to "出错跳过" and the error is logged.
        /// </summary>
        public override string extractContent(CountObject countObject, Progressor<string> progressWatcher)
        {
            // The builder gets one line per entry that has text; if it is still empty at the end,
            // the method returns null rather than an empty string.
            var sb = new StringBuilder();
            try
            {
                progressWatcher.Report("正在读取OFD文件…");

                // 用 zip 库逐文件读 XML
                try
                {
                    // The inner try catches archive-read failures and logs them with a "(zip)"
                    // tag; the outer try catches anything that fails later.
                    using (var fs = File.OpenRead(countObject.FilePathName))
                    using (var zip = new ZipFile(fs))
                    {
                        foreach (ZipEntry entry in zip)
                        {
                            // Only entries whose names end in .xml, in any letter case, are read
                            // here; directories and images are skipped.
                            if (!entry.IsFile) continue;
                            if (!entry.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)) continue;

                            using (var s = zip.GetInputStream(entry))
                            using (var sr = new StreamReader(s, Encoding.UTF8))
                            {
                                // The regex captures text up to the first '<' after a TextCode
                                // start tag, with or without a namespace prefix, and joins all
                                // matches in one entry with spaces. For example, <ofd:TextCode
                                // X="0">A&amp;B</ofd:TextCode> captures "A&amp;B", and entity
                                // decoding then turns it into "A&B".
                                string xml = sr.ReadToEnd();
                                // 只取文字对象 TextCode 里的文字拼起来；文档信息、页面尺寸、资源路径等不是正文
                                string text = string.Join(" ", Regex.Matches(xml, @"<(?:\w+:)?TextCode\b[^>]*>([^<]*)<")
                                    .Cast<Match>().Select(m => m.Groups[1].Value));
                                // 压缩连续的空白字符
                                text = Regex.Replace(text, @"\s+", " ");
                                // 解码 XML 实体（&lt; &gt; &amp; 等）
                                text = System.Net.WebUtility.HtmlDecode(text);
                                // Entries without text codes are dropped, so they add no empty
                                // lines.
                                if (!string.IsNullOrWhiteSpace(text))
                                {
                                    // Trimming removes any single spaces that whitespace
                                    // collapsing left at either end.
                                    sb.AppendLine(text.Trim());
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    countObject.StatusText1 = "出错跳过";
                    CommonHelper.AddLog("OfdCounter (zip): " + e.Message);
                    return null;
                }

                // OCR 模式：再识别图片里的文字
                if (IsOcrOn())
                {
                    // OCR opens the file again because the first archive has already been closed;
                    // an empty result adds nothing.
                    string ocrText = ocrImages(countObject, progressWatcher);
                    if (!string.IsNullOrEmpty(ocrText)) sb.AppendLine(ocrText);
                }
            }
            catch (Exception e)
            {
                countObject.StatusText1 = "出错跳过";
                CommonHelper.AddLog("OfdCounter: " + e.Message);
                return null;
            }

            return sb.Length > 0 ? sb.ToString() : null;
        }

        /// <summary>对 OFD 里图片 entry 做 OCR</summary>
        private string ocrImages(CountObject co, Progressor<string> progressWatcher)
        {
            var sb = new StringBuilder();
            try
            {
                using (var fs = File.OpenRead(co.FilePathName))
                using (var zip = new ZipFile(fs))
                {
                    // Image entries are collected first so that the total is known for the "i / n"
                    // progress text.
                    var imageEntries = new List<ZipEntry>();
                    foreach (ZipEntry entry in zip)
                    {
                        if (!entry.IsFile) continue;
                        string name = entry.Name.ToLowerInvariant();
                        // The name is lowercased first, so names such as .PNG or .Jpg also match;
                        // only these four extensions are sent to OCR.
                        if (name.EndsWith(".png") || name.EndsWith(".jpg") || name.EndsWith(".jpeg") || name.EndsWith(".bmp"))
                        {
                            imageEntries.Add(entry);
                        }
                    }
                    for (int i = 0; i < imageEntries.Count; i++)
                    {
                        // A stop request is checked before each image; it ends OCR early but keeps
                        // the text recognized so far.
                        if (progressWatcher.NeedStop) break;
                        string statusText = "正在识别 OFD 图片里的文字 " + (i + 1) + " / " + imageEntries.Count;
                        co.StatusText1 = statusText;
                        progressWatcher.Report(statusText);
                        try
                        {
                            using (var s = zip.GetInputStream(imageEntries[i]))
                            using (var ms = new MemoryStream())
                            {
                                // The entry is copied into a memory stream and rewound to the
                                // start, so the image decoder reads the whole picture from offset
                                // zero.
                                s.CopyTo(ms);
                                ms.Position = 0;
                                using (var img = System.Drawing.Image.FromStream(ms))
                                {
                                    var t = OcrManager.getInstance().doOCR(img, progressWatcher, co?.FilePathName);
                                    if (!string.IsNullOrEmpty(t)) sb.AppendLine(t);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing image is logged and skipped, and the loop continues with
                            // the next one.
                            CommonHelper.AddLog("OfdCounter OCR 单张失败: " + e.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An archive-level OCR failure is only logged; the text gathered before it is
                // still returned, and it may be empty.
                CommonHelper.AddLog("OfdCounter OCR: " + e.Message);
            }
            return sb.ToString();
        }
    }
}
