/*
 * The start: hands the employee app's assembly to the stand-in device, which creates its
 * application and launcher activity, then reads device commands from standard input, one a line,
 * until quit or the end of the input, and prints the screen after each (DESIGN.md, "The start"),
 * each screen followed by an empty line.
 */
using System;
using Android.Device;

Console.WriteLine(DeviceHost.Start(typeof(SybeDor.EmployeeApp.Droid.Resource).Assembly) + "\n");

string command;
while ((command = Console.ReadLine()) != null)
{
    Console.WriteLine(DeviceHost.Execute(command) + "\n");
    if (command.Trim() == "quit")
        return;
}

DeviceHost.Quit();
