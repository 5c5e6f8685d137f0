/*
 * Wraps a Bitmap of 8, 24 or 32 bits per pixel so its pixels can be read and written as a managed
 * byte array. Lock copies the bitmap's locked memory into the array row by row. GetPixel and
 * SetPixel then index that array, not the bitmap. Unlock writes the array back and releases the
 * lock. Edits reach the image only through Unlock, so calls must run Lock, any pixel access, then
 * Unlock.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
internal sealed class BitmapPixels
{
    private Bitmap bitmap;
    private IntPtr scan0 = IntPtr.Zero;
    private BitmapData bitmapData;
    /// <summary>
    /// Packed rows with no stride padding, width × bytes-per-pixel each, stored in the bitmap's own
    /// byte order (B, G, R and then A for 32 bits).
    /// </summary>
    private byte[] pixels;
    private int bitsPerPixel;
    private int width;
    private int height;

    public byte[] Pixels()
    {
        return this.pixels;
    }

    /// <summary>
    /// Unlock copies from whatever array is set here, so a replacement must hold at least width ×
    /// height × bytes-per-pixel bytes, or Marshal.Copy throws.
    /// </summary>
    public void Pixels(byte[] value)
    {
        this.pixels = value;
    }

    public int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    private void SetBitsPerPixel(int value)
    {
        this.bitsPerPixel = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        this.height = value;
    }

    public BitmapPixels(Bitmap source)
    {
        this.bitmap = source;
    }

    public void Lock()
    {
        try
        {
            this.SetWidth(this.bitmap.Width);
            this.SetHeight(this.bitmap.Height);
            // Checked, so a width × height product beyond int range throws OverflowException
            // instead of allocating a wrong-sized array.
            int size = checked(this.GetWidth()*this.GetHeight());
            Rectangle rect = new Rectangle(0, 0, this.GetWidth(), this.GetHeight());
            this.SetBitsPerPixel(Image.GetPixelFormatSize(this.bitmap.PixelFormat));
            // Any other depth throws before LockBits runs, so the bitmap is never left locked by
            // this check.
            if (((this.GetBitsPerPixel() != 8 && this.GetBitsPerPixel() != 24) && this.GetBitsPerPixel() != 32))
            {
                throw new ArgumentException(ResourceStrings.GetString(-838978332));
            }
            // The lock uses the bitmap's own pixel format, so the bytes copied are its raw layout
            // with no conversion.
            this.bitmapData = this.bitmap.LockBits(rect, ImageLockMode.ReadWrite, this.bitmap.PixelFormat);
            int pixelFormatSize = this.GetBitsPerPixel()/8;
            this.Pixels(new byte[checked(size*pixelFormatSize)]);
            this.scan0 = this.bitmapData.Scan0;
            // Rows are copied one by one: in the bitmap each starts a Stride (a multiple of four
            // bytes) after the one before, in the array right after it.
            int rowLength = checked(this.GetWidth()*pixelFormatSize);
            for (int y = 0; y < this.GetHeight(); y++)
            {
                // For example, width 10 at 24 bits gives rowLength 30 and a Stride of 32. Row y is
                // then read from scan0 + 32y and stored at 30y.
                Marshal.Copy(this.scan0 + y*this.bitmapData.Stride, this.Pixels(), checked(y*rowLength), rowLength);
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Writes the array back over the locked memory, row by row, before releasing it. It reuses
    /// scan0 and bitmapData, so it must follow Lock on the same instance.
    /// </summary>
    public void Unlock()
    {
        try
        {
            int rowLength = checked(this.GetWidth()*(this.GetBitsPerPixel()/8));
            for (int y = 0; y < this.GetHeight(); y++)
            {
                Marshal.Copy(this.Pixels(), checked(y*rowLength), this.scan0 + y*this.bitmapData.Stride, rowLength);
            }
            this.bitmap.UnlockBits(this.bitmapData);
        }
        catch
        {
            throw;
        }
    }

    public Color GetPixel(int x, int y)
    {
        Color color = Color.Empty;
        int pixelFormatSize = this.GetBitsPerPixel()/8;
        // For example, width 10 at 32 bits puts (x=3, y=2) at (2·10 + 3)·4 = 92. The check below
        // rejects starts too close to the end. A negative index passes it and fails on the array
        // access instead.
        int byteIndex = checked((y*this.GetWidth() + x)*pixelFormatSize);
        if (byteIndex > checked(this.Pixels().Length - pixelFormatSize))
        {
            throw new IndexOutOfRangeException();
        }
        if (this.GetBitsPerPixel() == 32)
        {
            byte b = this.Pixels()[byteIndex];
            byte g = this.Pixels()[checked(byteIndex + 1)];
            byte r = this.Pixels()[checked(byteIndex + 2)];
            byte a = this.Pixels()[checked(byteIndex + 3)];
            color = Color.FromArgb(a, r, g, b);
        }
        if (this.GetBitsPerPixel() == 24)
        {
            byte b = this.Pixels()[byteIndex];
            byte g = this.Pixels()[checked(byteIndex + 1)];
            byte r = this.Pixels()[checked(byteIndex + 2)];
            color = Color.FromArgb(r, g, b);
        }
        if (this.GetBitsPerPixel() == 8)
        {
            // The single byte is used for all three channels, giving a grey colour; the bitmap's
            // palette is not read.
            byte v = this.Pixels()[byteIndex];
            color = Color.FromArgb(v, v, v);
        }
        return color;
    }

    /// <summary>
    /// Writes only into the array, so the change appears in the bitmap after Unlock. An 8-bit pixel
    /// takes the colour's blue component.
    /// </summary>
    public void SetPixel(int x, int y, Color color)
    {
        int pixelFormatSize = this.GetBitsPerPixel()/8;
        int byteIndex = checked((y*this.GetWidth() + x)*pixelFormatSize);
        if (this.GetBitsPerPixel() == 32)
        {
            this.Pixels()[byteIndex] = color.B;
            this.Pixels()[checked(byteIndex + 1)] = color.G;
            this.Pixels()[checked(byteIndex + 2)] = color.R;
            this.Pixels()[checked(byteIndex + 3)] = color.A;
        }
        if (this.GetBitsPerPixel() == 24)
        {
            this.Pixels()[byteIndex] = color.B;
            this.Pixels()[checked(byteIndex + 1)] = color.G;
            this.Pixels()[checked(byteIndex + 2)] = color.R;
        }
        if (this.GetBitsPerPixel() == 8)
        {
            this.Pixels()[byteIndex] = color.B;
        }
    }
}
