/*
 * Gives the current UTC time as whole seconds since the Unix epoch, cast down to int.
 */
using System;

using Assets.Source.Misc;

namespace Assets.Source.Utils 
{
    public static class DateTimeUtil
    {
        public static int GetCurrentTime() => (int)(DateTime.UtcNow - UnixStartDate).TotalSeconds;
        
        private static readonly DateTime UnixStartDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
    }
}
