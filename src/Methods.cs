/*
 * Small list helpers: CreateList builds a list of default values, and UpgradeCheck pads a level
 * list with new T() entries until it reaches the given length.
 */
using System.Collections.Generic;
using BreakInfinity;
using System.Linq;

public static class Methods {
    public static List<T> CreateList<T> (int capacity) 
        => Enumerable.Repeat(default(T), capacity).ToList();

    public static void UpgradeCheck<T> (List<T> list, int length) where T : new() {
        try {
            if (list.Count == 0)
                list = new T[length].ToList();

            while (list.Count < length)
                list.Add(new T());
        }
        catch {
            list = new T[length].ToList();
        }


    }
}
