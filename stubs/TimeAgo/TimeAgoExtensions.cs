// Stand-in for the TimeAgo library: DateTime.TimeAgo() giving English relative text ("5 minutes ago", "in 2 days").
using System;

namespace TimeAgo
{
    public static class DateTimeExtensions
    {
        /// <summary>How long ago the date was, measured from DateTime.Now (DateTime.UtcNow for a UTC date).</summary>
        public static string TimeAgo(this DateTime dateTime)
        {
            var now = dateTime.Kind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
            var span = now - dateTime;
            bool future = span < TimeSpan.Zero;
            if (future) span = span.Negate();

            string amount;
            if (span.TotalSeconds < 60) return "just now";
            if (span.TotalMinutes < 60) amount = Count((int)span.TotalMinutes, "minute");
            else if (span.TotalHours < 24) amount = Count((int)span.TotalHours, "hour");
            else if (span.TotalDays < 30) amount = Count((int)span.TotalDays, "day");
            else if (span.TotalDays < 365) amount = Count(Math.Max(1, (int)(span.TotalDays / 30)), "month");
            else amount = Count((int)(span.TotalDays / 365), "year");
            return future ? "in " + amount : amount + " ago";
        }

        static string Count(int n, string unit)
        {
            return n + " " + unit + (n == 1 ? "" : "s");
        }
    }
}
