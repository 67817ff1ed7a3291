// Stand-in for the phone: runs CityClock on commands from standard input (see README.md).
using System.Globalization;
using Microsoft.Phone;

double? Number(string text) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null;

Emulator.Launch(() => new CityClock.App(), args is ["light"]);
Console.Write(Emulator.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var found = true;
    switch (words)
    {
        case ["quit"]:
            Emulator.Close();
            return;
        case ["back"]:
            if (!Emulator.Back())
                return;
            break;
        case ["tap", var name]:
            found = Emulator.Tap(name);
            break;
        case ["type", var name, ..]:
            found = Emulator.Type(name, string.Join(' ', words[2..]));
            break;
        case ["select", var name, var index] when int.TryParse(index, out var i):
            found = Emulator.Select(name, i);
            break;
        case ["tilt", var x, var y, var z] when Number(x) is double ax && Number(y) is double ay && Number(z) is double az:
            Emulator.Tilt(ax, ay, az);
            break;
        case ["wait", var seconds] when Number(seconds) is double s:
            Thread.Sleep(TimeSpan.FromSeconds(s));
            break;
        default:
            Console.WriteLine("error: unknown command: " + line);
            continue;
    }
    Console.Write(found ? Emulator.Screen() : "error: no such name on this page: " + words[1] + "\n");
}
Emulator.Close();
