/*
 * Holds a fixed lookup table from device model name strings to float values, filled once by the
 * static constructor before the type is first used. The dictionary uses the default ordinal
 * comparer, so a lookup must match the upper-case key exactly, and an unknown model needs
 * TryGetValue or ContainsKey to avoid KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Windows.Resources;

namespace PocketRuler
{
    public class DevicesLibrary
    {
       /// <summary>
       /// Public and writable, so other code can add models or replace the dictionary; keys must
       /// stay unique because Add throws ArgumentException on a duplicate, which here would surface
       /// as a TypeInitializationException.
       /// </summary>
       public static Dictionary<string, float> DeviceNameScreenDictionary;

        static DevicesLibrary()
        {
            DeviceNameScreenDictionary = new Dictionary<string, float>();
            // Several distinct names share one value, e.g. HD7 and HD7 T9292 both map to 216.
            DeviceNameScreenDictionary.Add("7 TROPHY", 246.5f);
            DeviceNameScreenDictionary.Add("OMNIA7", 235.9f);
            DeviceNameScreenDictionary.Add("HD7", 216);
            DeviceNameScreenDictionary.Add("SGH-I917", 233);
            DeviceNameScreenDictionary.Add("HD7 T9292", 216);
            DeviceNameScreenDictionary.Add("7 MOZART", 252.162f);
            DeviceNameScreenDictionary.Add("7 MOZART T8698", 252.162f);
            DeviceNameScreenDictionary.Add("LG-E900", 246);
            DeviceNameScreenDictionary.Add("LG-C900", 267);
            DeviceNameScreenDictionary.Add("T8788", 246);
            DeviceNameScreenDictionary.Add("T7575", 259);
            DeviceNameScreenDictionary.Add("MWP6985", 246.5f);
            DeviceNameScreenDictionary.Add("LG-E900H", 246);
            DeviceNameScreenDictionary.Add("MAZAA", 246.5f);
            DeviceNameScreenDictionary.Add("LUMIA 800", 252.5f);
            DeviceNameScreenDictionary.Add("LUMIA 710", 254);
            DeviceNameScreenDictionary.Add("RADAR 4G", 246);
            DeviceNameScreenDictionary.Add("RADAR", 246);
            DeviceNameScreenDictionary.Add("RADAR C110E", 246);

        }
    }
}
