/*
 * Boots the example host and prints its screen, then runs each console line through ExampleHost.Do
 * until the host quits or input ends, printing an ArgumentException's message and carrying on.
 */
using System;
using UnityEngine;

public static class Program {
    public static void Main(string[] args) {
        ExampleHost.Boot();
        Console.Write(ExampleHost.Screen());
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null) {
            try {
                Console.Write(ExampleHost.Do(line));
            } catch (ArgumentException e) {
                Console.WriteLine(e.Message);
            }
        }
    }
}
