/*
 * Command-line example that opens the workspace folder named by the first argument and uses the
 * second argument as both the build-time and the run-time architecture. It prints the workspace's
 * prerequisites, then each framework and each of its modules with the module's class name and its
 * build output path, or "not built" when there is no output. It exits with 2 for a wrong argument
 * count and 0 otherwise.
 */
using System;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;
using QuavaNex.VisualStudio.IDE.Business.Local.Services;

namespace Example
{
    /// <summary>
    /// Prints a workspace's prerequisites, then its frameworks and modules with their build outputs.
    /// </summary>
    public static class Program
    {
        public static int Main(String[] args)
        {
            // Exactly two arguments are required, and exit code 2 signals wrong usage.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe <workspace> <architecture>");
                return 2;
            }

            var service = new WorkspaceService();
            service.SetBuildTimeArchitecture(args[1]);
            service.SetRunTimeArchitecture(args[1]);
            service.SetWorkspace(new Workspace(args[0]));

            Console.WriteLine("Prerequisites:");
            foreach (var prerequisite in service.GetPrerequisites())
            {
                Console.WriteLine("  " + prerequisite);
            }

            foreach (var framework in service.CurrentWorkspace.EnumerateFrameworks())
            {
                Console.WriteLine("Framework " + framework.Path);
                foreach (var module in framework.EnumerateModules())
                {
                    // A null output is printed as not built; GetBuildOutput returns null, for
                    // example, when the makefile sets BUILD = NO for the architecture.
                    var output = module.GetBuildOutput(service.BuildTimeArchitecture);
                    Console.WriteLine("  {0} ({1}): {2}", module.Path, module.GetType().Name, output != null ? output.FullName : "not built");
                }
            }

            return 0;
        }
    }
}
