using System.Reflection;
using Autodesk.Aec;

[assembly: AssemblyVersion(AssemblyInformation.Version)]
[assembly: AssemblyFileVersion(AssemblyInformation.Version)]
[assembly: AssemblyCopyright(AssemblyInformation.Copyright)]
