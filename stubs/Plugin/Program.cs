// Stand-in for the Silverlight browser plug-in: the start. It plays the plug-in for the page that
// it is given, takes a person's actions from standard input, one a line, and prints what is
// shown at each "show" and at the end of input.
using System;

if (args.Length != 1) {
    Console.Error.WriteLine("usage: dotnet run --project stubs/Plugin -- PAGE.html < ACTIONS");
    return 2;
}
Plugin plugin = new Plugin(args[0]);
string line;
while ((line = Console.ReadLine()) != null) {
    Console.Write(plugin.Do(line));
}
Console.Write(plugin.Show());
return 0;
