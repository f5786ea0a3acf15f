/*
 * Pairs an objective type with the format string that ObjectiveData fills with its target to build
 * display text.
 */
using System;

namespace PelroNia.Rockcrash.Data
{
    public class ObjectiveInfo
    {
        public ObjectiveType Type { get; }
        public string FormatString { get; }

        public ObjectiveInfo(ObjectiveType type, string formatString)
        {
            Type = type;
            FormatString = formatString;
        }
    }
}
