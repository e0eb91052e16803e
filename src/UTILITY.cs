using System;
using System.IO;
using UnityEngine;

namespace gg_UTILITY
{
    public static class UTILITY
    {
        /// <summary>
        /// True when the cached file exists and PlayerPrefs holds this timestamp under this key, so
        /// the copy on disk is the current one.
        /// </summary>
        public static bool IsFileUpdated(string key, int timestamp, string path)
        {
            return File.Exists(path) && PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == timestamp;
        }

        /// <summary>
        /// Clip time as text: "HH:MM:SS" with hours, "MM:SS" without. 75 s gives "00:01:15".
        /// </summary>
        public static string DoubleToTime(double seconds, bool hours)
        {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            return hours ? string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds)
                         : string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
        }

        /// <summary>
        /// Maps value from inFrom..inTo onto outFrom..outTo, clamped to the out range.
        /// </summary>
        public static float rescale(float inFrom, float inTo, float value, float outFrom, float outTo)
        {
            return Mathf.Lerp(outFrom, outTo, (value - inFrom) / (inTo - inFrom));
        }
    }
}
