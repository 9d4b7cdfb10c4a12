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
            int sample = opts == null || opts.InSampleSize < 1 ? 1 : opts.InSampleSize;
            return bm == null || sample == 1 ? bm : Bitmap.CreateScaledBitmap(bm, bm.Width / sample, bm.Height / sample, true);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
}
