/*
 * Writes coloured console messages: each method prints the value in green, blue or red, restores
 * the default colour, then writes a blank line to separate messages.
 */
namespace RequestMiddleware.Cli;
public static class ConsoleHelper
{
    public static void WriteSuccess(string value)
    {
        Console.ForegroundColor = ConsoleColor.Green;
        Console.WriteLine(value);
        Console.ResetColor();
        Console.WriteLine();
    }
    public static void WriteInfo(string value)
    {
        Console.ForegroundColor = ConsoleColor.Blue;
        Console.WriteLine(value);
        Console.ResetColor();
        Console.WriteLine();
    }
    public static void WriteError(string value)
    {
        Console.ForegroundColor = ConsoleColor.Red;
        Console.WriteLine(value);
        Console.ResetColor();
        Console.WriteLine();
    }
}
