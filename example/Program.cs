using System;

// Starts a level (the first argument, else the data's), then runs the player's commands, one a line.
Scene.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.WriteLine(Scene.State());
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
	try
	{
		Scene.Do(line);
	}
	catch (Exception e)
	{
		Console.WriteLine("Cannot " + line + ": " + e.Message);
	}
	Console.WriteLine(Scene.State());
}
