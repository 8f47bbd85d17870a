/*
 * Compresses and decompresses byte arrays in zlib format in memory, and writes a single file into
 * a zip archive, optionally password-protected, with SharpZipLib. The byte-array helpers wrap the
 * input in a MemoryStream and push it through CopyStream into a ZOutputStream over a second
 * MemoryStream. They then copy that stream out into a new array. Decompression uses the same
 * output-stream type, constructed without a level, which in the zlib library puts it in inflate
 * mode.
 */
using System;
using System.IO;
using zlib;

namespace GALMEZA.Common
{
    /// <summary>
    /// ZLib压缩工具类.
    /// </summary>
    public class ZLibUtil
    {
        /// <summary>
        /// 用于读取文件流.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public static void CopyStream(Stream input, Stream output)
        {
            // Reads in 2048-byte chunks until Read returns 0 and writes only the bytes actually
            // read, so a final chunk of 300 bytes writes 300, not 2048.
            byte[] bytes = new byte[2048];
            int readCount;
            while ((readCount = input.Read(bytes, 0, 2048)) > 0)
            {
                output.Write(bytes, 0, readCount);
            }
            output.Flush();
        }

        //压缩字节数组
        public static byte[] compressBytes(byte[] sourceByte)
        {
            MemoryStream inputStream = new MemoryStream(sourceByte);
            Stream outStream = compressStream(inputStream);
            // The length is the whole compressed size because compressStream returns the
            // underlying MemoryStream after finish(); Position is reset because writing left it at
            // the end.
            byte[] outPutByteArray = new byte[outStream.Length];
            outStream.Position = 0;
            outStream.Read(outPutByteArray, 0, outPutByteArray.Length);
            outStream.Close();
            inputStream.Close();
            return outPutByteArray;
        }

        //解压字节数组
        public static byte[] deCompressBytes(byte[] sourceByte)
        {
            MemoryStream inputStream = new MemoryStream(sourceByte);
            Stream outStream = deCompressStream(inputStream);
            byte[] outPutByteArray = new byte[outStream.Length];
            outStream.Position = 0;
            outStream.Read(outPutByteArray, 0, outPutByteArray.Length);
            outStream.Close();
            inputStream.Close();
            return outPutByteArray;
        }

        //压缩流
        private static Stream compressStream(Stream sourceStream)
        {
            var outPutStream = new MemoryStream();
            ZOutputStream outZStream = new ZOutputStream(outPutStream, zlibConst.Z_DEFAULT_COMPRESSION);
            CopyStream(sourceStream, outZStream);
            // finish() writes the remaining deflate output and the stream trailer; until then the
            // buffer holds an incomplete stream.
            outZStream.finish();
            return outPutStream;
        }

        //解压流
        private static Stream deCompressStream(Stream sourceStream)
        {
            var outPutStream = new MemoryStream();
            ZOutputStream outZStream = new ZOutputStream(outPutStream);
            CopyStream(sourceStream, outZStream);
            // Flush pushes pending inflated bytes into outPutStream before the caller reads its
            // length.
            outZStream.Flush();
            return outPutStream;
        }

        //ZIP压缩文件方法
        public static bool ZipFile(string FileToZip, string ZipedFile, string Password = null)
        {
            //如果文件没有找到，则报错
            if (!File.Exists(FileToZip))
            {
                throw new FileNotFoundException("指定要压缩的文件: " + FileToZip + " 不存在!");
            }

            FileStream ZipFile = null;
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream ZipStream = null;
            ICSharpCode.SharpZipLib.Zip.ZipEntry ZipEntry = null;
            bool res = true;
            try
            {
                ZipFile = File.OpenRead(FileToZip);
                // The whole source file is read into one in-memory buffer, so file size is limited
                // by available memory and by the maximum array length.
                byte[] buffer = new byte[ZipFile.Length];
                ZipFile.Read(buffer, 0, buffer.Length);
                ZipFile.Close();

                // An existing archive is overwritten.
                ZipFile = File.Create(ZipedFile);

                ZipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(ZipFile);
                // A null password leaves the entry unencrypted.
                if (Password != null)
                    ZipStream.Password = Password;

                // The entry is named by the file name alone, so the archive holds one file with no
                // folder path.
                ZipEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(FileToZip));
                ZipStream.PutNextEntry(ZipEntry);
                ZipStream.SetLevel(6);

                ZipStream.Write(buffer, 0, buffer.Length);
                ZipStream.Finish();
                ZipStream.Close();
                ZipFile.Close();

                //释放资源
                GC.Collect();
                GC.WaitForPendingFinalizers();

            }
            catch
            {
                // Any failure while reading, creating or writing returns false instead of
                // throwing; only a missing source file throws, and it throws before this try.
                res = false;
            }
            finally
            {
                if (ZipEntry != null)
                {
                    ZipEntry = null;
                }
                if (ZipStream != null)
                {
                    ZipStream.Finish();
                    ZipStream.Close();
                }
                if (ZipFile != null)
                {
                    ZipFile.Close();
                    ZipFile = null;
                }
                GC.Collect();
                GC.Collect(1);
            }
            return res;
        }
    }
}
