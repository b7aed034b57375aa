// The device's entry, part of the console stand-in for the phone: it feeds standard input to the device, one command a line.
using System;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            Device device = new Device(Console.Out);
            string line;
            if (!device.Start())
                return;
            while ((line = Console.ReadLine()) != null && device.Run(line))
            {
            }
        }
    }
}
