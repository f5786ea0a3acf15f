/*
 * Objective with a type and a target number, whose display text comes from the type's format
 * string in the static tables. Two objectives are equal when both type and target match, so saved
 * objectives compare by value.
 */
using Newtonsoft.Json;
using System;

namespace PelroNia.Rockcrash.Data
{
    public class ObjectiveData
    {
        public ObjectiveType Type { get; set; }
        public int Target { get; set; }

        [JsonIgnore]
        public ObjectiveInfo Info => GameData.Static.ObjectiveInfoByType[Type];
        /// <summary>
        /// Target fills the {0} slot, e.g. a format string with {0} and target 5 shows 5 there.
        /// </summary>
        [JsonIgnore]
        public string ObjectiveText => string.Format(Info.FormatString, Target);

        public override bool Equals(object obj)
        {
            if (!(obj is ObjectiveData other))
                return false;
            return Type == other.Type && Target == other.Target;
        }
        /// <summary>
        /// Hashes the same two fields Equals compares, so equal objectives hash alike in sets and
        /// dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 93029341;
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + Target.GetHashCode();
            return hashCode;
        }
    }
}
