/*
 * Command-line scanner: prints the app name and version; with no arguments it prints the license
 * and usage and exits. Otherwise it starts the scanner once, prints one verdict line per path in
 * argument order, and stops it.
 */
using MultiAntivirus;
using Pelmevel.Base;
using System;

namespace ManualSCanByCommandLine
{
    class Program
    {
        static void Main(string[] args)
        {
            ProfileInterface profile = new ProfileCLI();
            Console.WriteLine(profile.GetHumanAppName() + " " + profile.Version());
            if (args.Length == 0)
            {
                Console.WriteLine(profile.GetLicense());
                Console.WriteLine("Usage: ManualSCanByCommandLine.exe FILE...");
                return;
            }

            MAC mac = new MAC(profile.MandatoryAccessControl());
            VFS vfs = new VFS();
            MultiAntivirusIntegration scanner = new MultiAntivirusIntegration();
            scanner.Start();
            foreach (string path in args)
            {
                // A path that VFS does not find under the profile's MAC is reported as not found
                // and is never handed to the scanner.
                if (!vfs.FileExist(mac, path).retVar)
                    Console.WriteLine(path + ": not found");
                else if (scanner.ScanFile(path).isVirus)
                    Console.WriteLine(path + ": virus found");
                else
                    Console.WriteLine(path + ": clean");
            }
            scanner.Stop();
        }
    }
}
