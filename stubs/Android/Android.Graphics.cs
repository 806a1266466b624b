// Stands in for Android.Graphics: Bitmap and BitmapFactory holding real pixels through SkiaSharp, Color, Point, paint flags.
using System;
using System.Globalization;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public Color(int argb) : this((argb >> 16) & 255, (argb >> 8) & 255, argb & 255, (argb >> 24) & 255)
        {
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Red => new Color(255, 0, 0);
        public static Color Green => new Color(0, 255, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color Gray => new Color(136, 136, 136);
        public static Color Transparent => new Color(0, 0, 0, 0);

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var argb = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color((int)(hex.Length == 6 ? argb | 0xFF000000 : argb));
        }

        public override string ToString() => "#" + ToArgb().ToString("X8");
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16,
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal SKBitmap Pixels;

        internal Bitmap(SKBitmap pixels)
        {
            Pixels = pixels;
        }

        public int Width => Pixels.Width;
        public int Height => Pixels.Height;
        public bool IsRecycled => Pixels == null;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            var part = new SKBitmap(width, height);
            source.Pixels.ExtractSubset(part, SKRectI.Create(x, y, width, height));
            return new Bitmap(part.Copy());
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest)));

        public int GetPixel(int x, int y) => (int)(uint)Pixels.GetPixel(x, y);

        public bool Compress(CompressFormat format, int quality, Stream stream) => Pixels.Encode(stream, format.Format, quality);

        public void Recycle()
        {
            Pixels?.Dispose();
            Pixels = null;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
            public static readonly Config Rgb565 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);
            public static readonly CompressFormat Webp = new CompressFormat(SKEncodedImageFormat.Webp);

            CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            internal SKEncodedImageFormat Format { get; }
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
                return null;
            using var stream = File.OpenRead(pathName);
            return DecodeStream(stream, null, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeStream(new MemoryStream(data, offset, length), null, null);

        public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);

        // Reads the picture; with InJustDecodeBounds only its size goes into the options; InSampleSize shrinks it by that factor.
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            using var codec = SKCodec.Create(data);
            if (codec == null)
                return null;
            if (opts != null)
            {
                opts.OutWidth = codec.Info.Width;
                opts.OutHeight = codec.Info.Height;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            var pixels = SKBitmap.Decode(codec);
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (sample > 1)
                pixels = pixels.Resize(new SKImageInfo(pixels.Width / sample, pixels.Height / sample), new SKSamplingOptions(SKFilterMode.Linear));
            return new Bitmap(pixels);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds;
            public int InSampleSize;
            public int OutWidth;
            public int OutHeight;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
