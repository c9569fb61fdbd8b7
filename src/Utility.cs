/*
 * Static helpers that convert non-generic ArrayList data into typed lists and back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class Utility
{

    public static List<string> ArrayListToStringList(ArrayList array)
    {
        List<string> stringList = new List<string>();
        for (int i = 0; i < array.Count; i++)
        {
            // Convert.ToString turns a null element into an empty string and formats numbers with
            // the current culture.
            stringList.Add(Convert.ToString(array[i]));
        }
        return stringList;
    }

    public static ArrayList DoubleArrayListToArrayList(List<double[]> DoubleArrayList)
    {
        ArrayList arrayList = new ArrayList();
        for ( int i = 0;  i< DoubleArrayList.Count; i++ )
        {
            ArrayList childArray = new ArrayList();
            for (int n = 0; n < DoubleArrayList[i].Length; n++)
            {
                // Each inner array becomes its own ArrayList of boxed doubles, so {1,2} and {3}
                // yield two nested lists of sizes 2 and 3.
                childArray.Add(DoubleArrayList[i][n]);
            }
            arrayList.Add(childArray);
        }
        return arrayList;
    }


}
