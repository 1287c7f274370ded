// Stand-in for the Google Analytics plug-in: Add queues a hit, Dispatch logs and clears the queue.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
    public static GoogleAnalytics instance = new GoogleAnalytics();
    readonly List<object> hits = new List<object>();

    public void Add(object hit) { hits.Add(hit); }

    /// <summary>
    /// Hits are only logged here, never sent to Google Analytics as the plug-in's dispatch does.
    /// </summary>
    public void Dispatch()
    {
        foreach (object hit in hits)
            Debug.Log("GoogleAnalytics: " + hit);
        hits.Clear();
    }
}

public class GALevel
{
    readonly string name;
    public GALevel(string name) { this.name = name; }
    public override string ToString() { return "level " + name; }
}

public class GAPurchaseItem
{
    readonly string name, category;
    readonly int amount;
    public GAPurchaseItem(string name, string category, int amount) { this.name = name; this.category = category; this.amount = amount; }
    public override string ToString() { return "purchase " + name + " (" + category + ", " + amount + ")"; }
}
