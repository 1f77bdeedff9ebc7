using System;
using System.Collections.Generic;

// Plays key words given as arguments or, with none, read from standard input; one line a word.
exampleLevel.Build();
IEnumerable<string> words = args.Length > 0 ? args : ReadWords();
foreach (string word in words)
{
    Console.WriteLine(exampleLevel.Play(word));
}

static IEnumerable<string> ReadWords()
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) yield return word;
    }
}
