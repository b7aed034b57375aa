// The device's entry: feeds standard input to the device, one command a line.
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
