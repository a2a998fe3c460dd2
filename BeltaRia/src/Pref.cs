/*
 * Measures elapsed time for console output: P1 stores the current time in a static field, and a
 * later P2 passes that start and the current time to DateDiff, which prints the gap.
 */
using System;
using BeltaRia.Util;

namespace BeltaRia
{
    class Pref
    {
        private static DateTime p1;
        internal static void P1()
        {
            p1 = DateTime.Now;
        }
        public static void P2()
        {
            DateTime p2 = DateTime.Now;
            DateDiff(p1, p2);
        }
        /// <summary>
        /// 计算两个日期的时间间隔
        /// </summary>
        /// <param name="DateTime1">第一个日期和时间</param>
        /// <param name="DateTime2">第二个日期和时间</param>
        public static void DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            string dateDiff = null;
            try
            {
                TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
                TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
                // Duration makes the span non-negative whatever the argument order; 62.5 seconds
                // prints as 0天0小时1分钟2秒500毫秒.
                TimeSpan ts = ts1.Subtract(ts2).Duration();
                dateDiff = ts.Days.ToString() + "天"
                        + ts.Hours.ToString() + "小时"
                        + ts.Minutes.ToString() + "分钟"
                        + ts.Seconds.ToString() + "秒"
                        + ts.Milliseconds.ToString() + "毫秒";
            }
            catch (Exception e)
            {
                LogHelper.Error("DateDiff", e);
            }
            // After a caught exception dateDiff is still null, so only the label is printed.
            Console.WriteLine("耗时：" + dateDiff);
        }
    }
}
