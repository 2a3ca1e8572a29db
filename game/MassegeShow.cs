/*
 * Holds one helper that returns the sum of two integers.
 */
using UnityEngine;
using UnityEngine.UI;

public static class MassegeShow 
{
    public static int Add(int num1, int num2)
    {
        return num1 + num2;
    }
}
