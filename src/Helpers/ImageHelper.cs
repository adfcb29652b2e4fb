/*
 * Scales images to fit a square box while keeping their aspect ratio, drawing them with GDI+ and
 * converting the result to a frozen WPF BitmapImage. Each resize also writes the result to disk as
 * PNG through Save, which reports write failures to the user instead of throwing. The conversion
 * helpers move pixels between GDI+ and WPF by encoding them to an in-memory BMP or JPEG stream and
 * decoding that stream on the other side.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.Drawing.Imaging;

namespace PartsBin.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Resample Image
        /// </summary>
        public static BitmapImage ResizeImage(string originalImagePath, string thumbImagePath, int newWidth, int newHeight)
        {
            // The scale divides the smaller requested side by the image's longer side, so the
            // result fits a square of that size. For example, fitting 800x600 into 200x150 gives
            // 150/800 = 0.1875 and a 150x112 result, because 112.5 is truncated. Smaller images
            // are enlarged the same way.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(originalImagePath);
            float scale = 1.0f;
            float smallest = Math.Min(newWidth, newHeight);
            // Square images take the height branch, which gives the same scale.
            if (image.Width > image.Height)
            {
                scale = smallest / image.Width;
            }
            else
            {
                scale = smallest / image.Height;
            }
            System.Drawing.SizeF newSize = new System.Drawing.SizeF(image.Width * scale, image.Height * scale);
            System.Drawing.Bitmap newImage = new System.Drawing.Bitmap((int)newSize.Width, (int)newSize.Height);
            BitmapImage bi = null;
            using (System.Drawing.Graphics graphics =
                            System.Drawing.Graphics.FromImage(newImage))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.DrawImage(image, 0, 0, newSize.Width, newSize.Height);

                // The BitmapImage is cached and frozen, so it stays valid after newImage is
                // disposed below.
                bi = BitmapToImageSource(newImage);
                // Save writes PNG whatever extension thumbImagePath has.
                Save(bi, thumbImagePath);

            }

            // The source Bitmap is disposed here, so its file is not left locked.
            image.Dispose();
            newImage.Dispose();
            return bi;   //this is the one that was thumbnail BitmapImage from fullsized
        }
        /// <summary>
        /// Resizes a bitmap source and saves the result to dst
        /// </summary>
        /// <param name="srcBmp"></param>
        /// <param name="dst"></param>
        /// <param name="newWidth"></param>
        /// <param name="newHeight"></param>
        /// <returns></returns>
        /// 
        public static BitmapImage ResizeBitmapSource(BitmapSource srcBmp, string dst, int newWidth, int newHeight)
        {
            float scale = 1.0f;
            float smallest = Math.Min(newWidth, newHeight);
            // Width and Height here are WPF device-independent units, which match pixel counts
            // only at 96 DPI; otherwise the scale is worked out as in ResizeImage.
            if (srcBmp.Width > srcBmp.Height)
            {
                scale = smallest / (float)srcBmp.Width;
            }
            else
            {
                scale = smallest / (float)srcBmp.Height;
            }
            System.Drawing.SizeF newSize = new System.Drawing.SizeF((float)srcBmp.Width * scale, (float)srcBmp.Height * scale); //target size
            System.Drawing.Bitmap newImage = new System.Drawing.Bitmap((int)newSize.Width, (int)newSize.Height);
            BitmapImage bi = null;
            using (System.Drawing.Graphics graphics =
                            System.Drawing.Graphics.FromImage(newImage))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.CompositingMode = CompositingMode.SourceCopy;
                // The WPF source is copied into a GDI+ bitmap for drawing and disposed right
                // after.
                System.Drawing.Bitmap temp = BitmapFromSource(srcBmp);
                graphics.DrawImage(temp, 0, 0, newSize.Width, newSize.Height);
                temp.Dispose();

                bi = BitmapToImageSource(newImage);

                Save(bi, dst);
            }

            newImage.Dispose();
            return bi;
        }
        /// <summary>
        /// Goes through a BMP stream; the Bitmap returned is a copy, so it does not need the
        /// stream, which GDI+ needs open while a Bitmap made from it is used.
        /// </summary>
        public static System.Drawing.Bitmap BitmapFromSource(BitmapSource bitmapsource)
        {
            System.Drawing.Bitmap newBitmap;
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                using (System.Drawing.Bitmap streamed = new System.Drawing.Bitmap(outStream))
                {
                    newBitmap = new System.Drawing.Bitmap(streamed);
                }
            }
            return newBitmap;
        }
        /// <summary>
        /// Always encodes PNG, and FileMode.Create overwrites any existing file. An IOException,
        /// such as a locked file, is logged and shown as an access message; any other exception is
        /// shown as an operation failure. Neither propagates.
        /// </summary>
        public static void Save(this BitmapImage image, string filePath)
        {
            BitmapEncoder encoder = new PngBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(image));

            try
            {
                using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    encoder.Save(stream);
                }
            }
            catch (System.IO.IOException ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "AccessError", ex.Message);
                MessageHelper.Information("AccessError", "File: " + filePath);
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "OperationFailed", ex.Message);
                MessageHelper.Error("OperationFailed", ex.Message);
            }
        }

        /// <summary>
        /// Hands a GDI+ bitmap to WPF through a BMP stream. The position is reset so decoding
        /// starts at the first byte, OnLoad reads all pixels before the using block closes the
        /// stream, and Freeze makes the image usable from other threads.
        /// </summary>
        public static BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Bmp);
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                
                bitmapimage.EndInit();
                bitmapimage.Freeze();
                return bitmapimage;
            }
        }

        /// <summary>
        /// Re-encodes the source as JPEG, decodes that into a BitmapImage and saves it to dst as
        /// PNG, so the saved pixels carry JPEG compression loss.
        /// </summary>
        public static BitmapImage BitmapSourceToBitmapImage(BitmapSource bitmap, string dst)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            MemoryStream memoryStream = new MemoryStream();
            BitmapImage bImg = new BitmapImage();

            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(memoryStream);

            memoryStream.Position = 0;
            bImg.BeginInit();
            bImg.StreamSource = memoryStream;
            // OnLoad copies the pixels before the stream is closed below.
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();

            Save(bImg,dst);

            memoryStream.Close();
            return bImg;

        }
    }
}
