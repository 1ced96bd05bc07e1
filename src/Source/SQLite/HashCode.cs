/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 characters; a null string returns 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal static class HashCode
{
    public static uint ComputeStringHash(string s)
    {
        uint hash = 0;
        if (s != null)
        {
            hash = 2166136261u;
            for (var i = 0; i < s.Length; i++)
            {
                // FNV-1a applies the XOR before the multiply, and in an unchecked context the
                // product wraps modulo 2^32.
                hash = (s[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}
