// Stand-in for the iTween animation library: there is no renderer to animate for, so each call puts the
// target at the position or scale asked for at once. Only the members the game calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear
    }

    /// <summary>Pairs of key and value, as the game passes them.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves to "position", or to the axes given with "x" and "y"; local where "islocal" is true.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
        Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : local ? target.transform.localPosition : target.transform.position;
        to = Axes(to, args);
        if (local)
        {
            target.transform.localPosition = to;
        }
        else
        {
            target.transform.position = to;
        }
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = Axes(target.transform.localScale, args);
    }

    static Vector3 Axes(Vector3 v, Hashtable args)
    {
        if (args.ContainsKey("x"))
        {
            v.x = Convert.ToSingle(args["x"]);
        }
        if (args.ContainsKey("y"))
        {
            v.y = Convert.ToSingle(args["y"]);
        }
        return v;
    }
}
