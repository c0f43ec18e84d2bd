using System.Reflection;

[assembly: AssemblyTitle("Email Verifier")]
[assembly: AssemblyProduct("Email Verifier")]
[assembly: AssemblyVersion("1.0.0.0")]
