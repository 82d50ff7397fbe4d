/*
 * Wraps a string in a struct that marshals sequentially, its string as ANSI.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
public struct XString {
    public string _str;
    public XString( string str ) {
        _str = str;
    }
}
