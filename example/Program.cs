// Plays the game from standard input: optional first argument = Game.GameMod (default 1); the player's prefs
// are kept in player.prefs in the current folder, so a second run is a returning player.
Host.Boot(args.Length > 0 ? int.Parse(args[0]) : 1, "player.prefs");
string line;
while ((line = Console.ReadLine()) != null && Host.Run(line)) { }
