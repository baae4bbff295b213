/*
 * Pairs a page GameObject with a BookLogical switchboard of expected values and compares those
 * values against a LocalBook or a saved BookBox. LocalBook.LoadPages uses MatchBooleans, which
 * needs all four flags to be equal.
 */
using System;
using UnityEngine;

[Serializable]
public class SinglePage
{
    public GameObject connectGameObject;
    public BookLogical simpleSwitchBoard;
    
    public bool MatchBooleans(LocalBook localBook)
    {
        return (localBook.boolean_A == simpleSwitchBoard.boolean_A) &&
        (localBook.boolean_B == simpleSwitchBoard.boolean_B) &&
        (localBook.boolean_C == simpleSwitchBoard.boolean_C) &&
        (localBook.boolean_D == simpleSwitchBoard.boolean_D);
    }
    /// <summary>
    /// Exact equality checks against the switchboard's integer and string fields; these are
    /// separate from MatchBooleans.
    /// </summary>
    public bool MatchInteger_1(int integer_1)
    {
        return integer_1 == simpleSwitchBoard.integer_1;
    }
    public bool MatchInteger_2(int integer_2)
    {
        return integer_2 == simpleSwitchBoard.integer_2;
    }

    /// <summary>
    /// Calls Equals on the argument, so a null string_1 throws NullReferenceException, while a null
    /// switchboard value just gives false.
    /// </summary>
    public bool MatchString_1(string string_1)
    {
        return string_1.Equals(simpleSwitchBoard.string_1);
    }

    public bool MatchString_2(string string_2)
    {
        return string_2.Equals(simpleSwitchBoard.string_2);
    }
}

[Serializable]
public class BookLogical
{
    public bool boolean_A;
    public bool boolean_B;
    public bool boolean_C;
    public bool boolean_D;

    public int integer_1;
    public int integer_2;
    
    public string string_1;
    public string string_2;

    public bool MatchBooleans(LocalBook localBook)
    {
        return (localBook.boolean_A == boolean_A) &&
        (localBook.boolean_B == boolean_B) &&
        (localBook.boolean_C == boolean_C) &&
        (localBook.boolean_D == boolean_D);
    }

    /// <summary>
    /// Same four-flag comparison as MatchBooleans, applied to a saved BookBox record instead of a
    /// live book.
    /// </summary>
    public bool MatchBooleansBox(BookBox bbox)
    {
        return (bbox.boolean_A == boolean_A) &&
        (bbox.boolean_B == boolean_B) &&
        (bbox.boolean_C == boolean_C) &&
        (bbox.boolean_D == boolean_D);
    }
}
