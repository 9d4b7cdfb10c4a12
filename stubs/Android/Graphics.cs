// Stand-in for Android.Graphics (not a rebuild of Android): bitmaps decoded, scaled and encoded
// by SkiaSharp.
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap Image;
        internal Bitmap(SKBitmap image) { Image = image; }
        public int Width => Image.Width;
        public int Height => Image.Height;

        public enum CompressFormat { Jpeg, Png, Webp }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            // The filter argument is ignored in this stub, which always resamples at medium
            // quality; Android uses it to choose between filtered and unfiltered scaling.
            return new Bitmap(src.Image.Resize(new SKImageInfo(dstWidth, dstHeight), SKFilterQuality.Medium));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var f = format == CompressFormat.Png ? SKEncodedImageFormat.Png : format == CompressFormat.Webp ? SKEncodedImageFormat.Webp : SKEncodedImageFormat.Jpeg;
            using (var image = SKImage.FromBitmap(Image))
            using (var data = image.Encode(f, quality))
            {
                if (data == null) return false;
                data.SaveTo(stream);
                return true;
            }
        }

    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; } = 1;
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var image = SKBitmap.Decode(new System.ReadOnlySpan<byte>(data, offset, length));
            return image == null ? null : new Bitmap(image);
        }

        public static Bitmap DecodeFile(string pathName) { return DecodeFile(pathName, null); }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName)) return null;
            var bytes = File.ReadAllBytes(pathName);
            if (opts != null && opts.InJustDecodeBounds)
            {
                using (var codec = SKCodec.Create(new MemoryStream(bytes)))
                {
                    if (codec != null) { opts.OutWidth = codec.Info.Width; opts.OutHeight = codec.Info.Height; }
                }
                return null;
            }
            var bm = DecodeByteArray(bytes, 0, bytes.Length);
            // This stub divides by the exact sample size and leaves OutWidth and OutHeight unset
            // on a full decode; Android rounds the size down to a power of two and fills both
            // fields.
            int sample = opts == null || opts.InSampleSize < 1 ? 1 : opts.InSampleSize;
            return bm == null || sample == 1 ? bm : Bitmap.CreateScaledBitmap(bm, bm.Width / sample, bm.Height / sample, true);
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }
        public int ToArgb { get; }
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color DarkRed => new Color(unchecked((int)0xFF8B0000));
        public static Color OrangeRed => new Color(unchecked((int)0xFFFF4500));
        public static explicit operator int(Color c) { return c.ToArgb; }
        /// <summary>"#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            uint v = System.Convert.ToUInt32(hex, 16);
            if (hex.Length == 6) v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
}
