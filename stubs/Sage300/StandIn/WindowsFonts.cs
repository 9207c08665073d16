/*
 * Stand-in for the fonts of a Windows host, as PDFsharp asks for them (its GDI build reads font
 * data through the Windows GDI, which Mono does not have): every family the module names is drawn
 * with DejaVu Sans from Debian's fonts-dejavu-core, in its regular, bold, oblique or bold oblique face.
 */
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace Sage300.StandIn
{
    public class WindowsFonts : IFontResolver
    {
        private const string Folder = "/usr/share/fonts/truetype/dejavu";

        /// <summary>Makes PDFsharp take its fonts from here; the host calls it once at its start.</summary>
        public static void Install()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new WindowsFonts();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo("DejaVuSans" + (isBold ? "-Bold" : "") + (isItalic ? (isBold ? "Oblique" : "-Oblique") : ""));
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(Folder, faceName + ".ttf"));
        }
    }
}
