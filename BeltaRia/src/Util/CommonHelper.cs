/*
 * Turns a byte count into a short size string, picking the largest of GB, MB or KB the count
 * exceeds.
 */
namespace BeltaRia.Util {
    public static class CommonHelper {
        /// <summary>
        /// Thresholds are strict, so exactly 1024 prints "1024.00B", while 1536 gives 1536 / 1024.0
        /// = "1.50KB".
        /// </summary>
        public static string GetSizeString(long size) {
            //字节换算
            if (size > 1073741824) //GB
                return (size / 1073741824.0).ToString("0.00") + "GB";
            else if (size > 1048576) //MB
                return (size / 1048576.0).ToString("0.00") + "MB";
            else if (size > 1024) //KB
                return (size / 1024.0).ToString("0.00") + "KB";
            else
                return size.ToString("0.00") + "B";
        }
    }
}
