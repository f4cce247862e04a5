// Starts the game as the engine would, then reads one command a line until the input ends or "quit".
Host host = new Host(args);
while (host.Run(System.Console.ReadLine() ?? "quit")) { }
