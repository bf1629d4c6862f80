// Stand-in for the BarcodeLib package (namespace BarcodeStandard), which NuGet does not serve here.
// Only the members ProductController calls: the bars come from ZXing.Net's encoder and are drawn
// with SkiaSharp, centred, with the encoded text under them when IncludeLabel is set.
using SkiaSharp;
using ZXing;
using ZXing.Common;

namespace BarcodeStandard
{
    public enum Type
    {
        Code128
    }

    public enum AlignmentPositions
    {
        Center
    }

    public class Barcode
    {
        public bool IncludeLabel { get; set; }
        public AlignmentPositions Alignment { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public SKImage Encode(Type type, string data, int width, int height)
        {
            Width = width;
            Height = height;
            int labelHeight = IncludeLabel ? Math.Max(height / 8, 12) : 0;
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } };
            BitMatrix bars = new MultiFormatWriter().encode(data, BarcodeFormat.CODE_128, 0, 1, hints);
            int module = Math.Max(width / bars.Width, 1);
            int barsWidth = bars.Width * module;
            float left = (width - barsWidth) / 2f;

            using var surface = SKSurface.Create(new SKImageInfo(width, height));
            SKCanvas canvas = surface.Canvas;
            canvas.Clear(SKColors.White);
            using var paint = new SKPaint { Color = SKColors.Black, IsAntialias = false };
            for (int x = 0; x < bars.Width; x++)
            {
                if (bars[x, 0])
                    canvas.DrawRect(left + x * module, 0, module, height - labelHeight, paint);
            }
            if (IncludeLabel)
            {
                using var font = new SKFont(SKTypeface.Default, labelHeight * 0.9f);
                canvas.DrawText(data, width / 2f, height - labelHeight * 0.15f, SKTextAlign.Center, font, paint);
            }
            return surface.Snapshot();
        }
    }
}
