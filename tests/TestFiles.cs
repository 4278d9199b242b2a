/*
 * Builds what the tests feed the counters: config.ini and log.txt beside the program, fresh temp
 * paths, zips of named entries, a rendered text picture, and minimal OFD packages made through
 * Zip. Settings writes the whole config each time it is called, so a test must name every key it
 * needs. The namespace constants are spliced into the XML fragments the tests write.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using WordCount.Tools;

// Makes the settings and the input files that the tests count.
static class TestFiles
{
    public const string W = "xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"";
    public const string A = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"";
    public const string P = "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
    public const string R = "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";

    /// <summary>
    /// Discards every progress message.
    /// </summary>
    public static readonly Progressor<string> Quiet = new Progressor<string>(s => { });

    // Replaces config.ini beside the program with these KEY=VALUE lines.
    public static void Settings(params string[] lines)
    {
        File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), lines);
    }

    public static string LogText()
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
        // Empty when no log exists yet, so length comparisons still work.
        return File.Exists(log) ? File.ReadAllText(log) : "";
    }

    public static string NewPath(string extension)
    {
        // A GUID name keeps paths from clashing; an empty extension yields a bare name that can
        // serve as a directory.
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
    }

    // A zip of (name, content) pairs; string contents are written as UTF-8.
    public static string Zip(string extension, params object[] entries)
    {
        string path = NewPath(extension);
        using (var zip = new ZipOutputStream(File.Create(path)))
        {
            // Entries alternate name and content, so the loop steps by two.
            for (int i = 0; i < entries.Length; i += 2)
            {
                // byte[] content is written as it is; anything else is cast to string.
                byte[] data = entries[i + 1] as byte[] ?? Encoding.UTF8.GetBytes((string)entries[i + 1]);
                zip.PutNextEntry(new ZipEntry((string)entries[i]));
                zip.Write(data, 0, data.Length);
            }
        }
        return path;
    }

    // A PNG of black words on white, large enough for OCR.
    public static byte[] TextPicture(string text)
    {
        // 900 by 160 pixels, with a 48-point font drawn at 20, 30 on white.
        using (var bmp = new Bitmap(900, 160))
        using (var g = Graphics.FromImage(bmp))
        using (var font = new Font(FontFamily.GenericSansSerif, 48))
        using (var ms = new MemoryStream())
        {
            g.Clear(Color.White);
            g.DrawString(text, font, Brushes.Black, 20, 30);
            bmp.Save(ms, ImageFormat.Png);
            return ms.ToArray();
        }
    }

    // An OFD with its document info, and a page whose content holds this text, and optionally a picture.
    public static string Ofd(string textCode, byte[] picture = null)
    {
        const string O = "xmlns:ofd=\"http://www.ofdspec.org/2016\"";
        // DocRoot points the package at Doc_0, under which the page content and the picture sit.
        string info = "<ofd:OFD " + O + "><ofd:DocBody><ofd:DocInfo><ofd:DocID>6b2c7e0f</ofd:DocID><ofd:CreationDate>2026-12-13"
            + "</ofd:CreationDate></ofd:DocInfo><ofd:DocRoot>Doc_0/Document.xml</ofd:DocRoot></ofd:DocBody></ofd:OFD>";
        string content = "<ofd:Page " + O + "><ofd:Area><ofd:PhysicalBox>0 0 210 297</ofd:PhysicalBox></ofd:Area><ofd:Content><ofd:Layer>"
            + "<ofd:TextObject ID=\"2\"><ofd:TextCode X=\"0\" Y=\"10\">" + textCode + "</ofd:TextCode></ofd:TextObject></ofd:Layer></ofd:Content></ofd:Page>";
        // The picture, when given, goes to Doc_0/Res/image_1.png beside the page.
        return picture == null
            ? Zip(".ofd", "OFD.xml", info, "Doc_0/Pages/Page_0/Content.xml", content)
            : Zip(".ofd", "OFD.xml", info, "Doc_0/Pages/Page_0/Content.xml", content, "Doc_0/Res/image_1.png", picture);
    }
}
