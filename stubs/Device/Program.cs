// The phone stand-in (stubs/Device): `dotnet run --project stubs/Device` starts the app as Android would and shows
// its screen as text; it then reads one command a line from standard input until quit or the end of input.
using System;
using HeadlessPhone;

Console.OutputEncoding = System.Text.Encoding.UTF8;
using var phone = Launcher.Launch(p => p.ThrowAppErrors = false);   // errors are printed as [error]
Console.WriteLine(phone.Screen);
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() is "quit" or "exit" or "salir") break;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    Console.WriteLine(phone.Run(line));
}
