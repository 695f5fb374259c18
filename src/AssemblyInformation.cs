using System;

namespace Autodesk.Aec
{
    /// <summary>
    /// Little helper class to allow in-place version stamping of the assembly
    /// </summary>
    internal class AssemblyInformation
    {
        public const string Version = "6.0.56.0";
        /// <summary>
        /// ModuleMajor and ModuleMinor are kept apart from Version, so keep them matching its first
        /// two parts.
        /// </summary>
        public const int ModuleMajor = 6;
        public const int ModuleMinor = 0;
        public const string AcadVersion = "18.0";
        public const string Copyright = "(C) Copyright Autodesk, Inc. 1998-2009. All rights reserved.";
    }
}
