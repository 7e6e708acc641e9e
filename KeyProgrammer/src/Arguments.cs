/*
 * Parses command-line arguments of the form /name or /name:value into a case-insensitive string
 * dictionary, and throws ArgumentException on any other form.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

namespace KeyProgrammer
{
    /// <summary>
    /// Arguments class
    /// </summary>
    public class Arguments : StringDictionary
    {
        Regex argex = new Regex(@"^/(?<name>\w+)(?::(?<value>.+))?$", RegexOptions.Compiled);
        public Arguments(string[] args)            
        {
            foreach (string s in args)
            {
                Match rm = argex.Match(s);
                if (!rm.Success)
                {
                    throw new ArgumentException("Invalid argument format: " + s);
                }
                // A bare /name stores an empty string, and a repeated name makes Add throw.
                Add(rm.Groups["name"].Value, rm.Groups["value"].Value);
            }
        }
    }
}
