using System;

/// <summary>
/// Starts the game at its Logo scene, then reads one command a line and prints the screen after
/// each; end of input or quit ends it.
/// </summary>
public static class Program {
	public static void Main() {
		Player.Start();
		Console.Write(Player.Screen());
		string line;
		while((line = Console.ReadLine()) != null) {
			if(line.Trim() == "quit") break;
			if(line.Trim() == "") continue;
			Console.WriteLine("> " + line.Trim());
			string said = Player.Run(line);
			if(said != null) Console.WriteLine(said);
			Console.Write(Player.Screen());
		}
	}
}
