// Starts the example: builds and loads the game scene for the level given (0 to 8), then runs
// the commands read from standard input, one a line, until the input ends.
using System;

FactoryScene.Build(args.Length > 0 ? int.Parse(args[0]) : 0);
for (string line; (line = Console.ReadLine()) != null;) {
	Console.Write(FactoryScene.Command(line));
}
