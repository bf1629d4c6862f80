using PdfSharp.Fonts;

namespace FacturacionApi.Utils
{
    /// <summary>
    /// PDFsharp finds no fonts by itself on Linux: every family ("Arial" in the print routes) is drawn
    /// with Liberation Sans, Arial's metric twin from Debian's fonts-liberation package.
    /// </summary>
    public class LiberationFontResolver : IFontResolver
    {
        private const string Folder = "/usr/share/fonts/truetype/liberation";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string style = (bold, italic) switch
            {
                (true, true) => "BoldItalic",
                (true, false) => "Bold",
                (false, true) => "Italic",
                _ => "Regular"
            };
            return new FontResolverInfo("LiberationSans-" + style);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(Folder, faceName + ".ttf"));
        }
    }
}
