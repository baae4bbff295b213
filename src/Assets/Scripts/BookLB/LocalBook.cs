/*
 * Keeps a small per-object record of four flags, two integers and two strings, saves it through
 * CoreM.saveSystem, and shows one child page chosen by the flags. Every setter changes a field and
 * then calls RegisterBook, so the save system sees each change. The Turn and AllBoolean methods
 * also call LoadPages, so the displayed page follows the flags. Awake restores saved values before
 * Start runs LoadPages, so the first page shown reflects the saved flags.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class LocalBook : MonoBehaviour
{
    public string metaInfo;
    public string accessTag;
    //local seteed booleans
    public bool boolean_A;
    public bool boolean_B;
    public bool boolean_C;
    public bool boolean_D;
    public int integer_1;
    public int integer_2;
    public string string_1;
    public string string_2;
    
    /// <summary>
    /// Pages in priority order. LoadPages activates the first page whose four switchboard flags
    /// equal this book's flags, so an earlier page wins over any later page with the same flags.
    /// </summary>
    public List<SinglePage> topDownOrderList;
    /// <summary>
    /// When true, the newly shown page is moved to where the previously active page stood, so a
    /// page swap keeps the same on-screen position.
    /// </summary>
    public bool SyncPagePositions;
    
    /// <summary>
    /// When true, RegisterBook does nothing, and Awake neither restores saved values nor registers
    /// the book.
    /// </summary>
    public bool skipRegister = false;

    public void AllOn()
    {
        boolean_A = true;
        boolean_B = true;
        boolean_C = true;
        boolean_D = true;
        RegisterBook();
    }

    public void AllOff()
    {
        boolean_A = false;
        boolean_B = false;
        boolean_C = false;
        boolean_D = false;
        RegisterBook();
    }

    public void SwitchOnA()
    {
        boolean_A = true;
        RegisterBook();
    }

    public void SwitchOffA()
    {
        boolean_A = false;
        RegisterBook();
    }

    public void SwitchOnB()
    {
        boolean_B = true;
        RegisterBook();
    }

    public void SwitchOffB()
    {
        boolean_B = false;
        RegisterBook();
    }

    public void SwitchOnC()
    {
        boolean_C = true;
        RegisterBook();
    }

    public void SwitchOffC()
    {
        boolean_C = false;
        RegisterBook();
    }

    public void SwitchOnD()
    {
        boolean_D = true;
        RegisterBook();
    }

    public void SwitchOffD()
    {
        boolean_D = false;
        RegisterBook();
    }
    public void LoadPages()
    {
        Vector3 previousPosition = Vector3.zero; //preserve position
        // Stays Vector3.zero if no page was active; if several were active, the last active one in
        // list order supplies the position.
        for (int i = 0; i < topDownOrderList.Count; i++)
        {
            if(topDownOrderList[i].connectGameObject.activeInHierarchy)
            {
                previousPosition = topDownOrderList[i].connectGameObject.transform.position;
            }
            topDownOrderList[i].connectGameObject.SetActive(false);
        }
        // Only the four flags decide the match; integers and strings are ignored here. If no page
        // matches, all pages stay hidden.
        for (int i = 0; i < topDownOrderList.Count; i++)
        {
            if(topDownOrderList[i].MatchBooleans(this))
            {
                topDownOrderList[i].connectGameObject.SetActive(true);
                if (SyncPagePositions) topDownOrderList[i].connectGameObject.transform.position = previousPosition;
                break;
            }
        }
    }

    /// <summary>
    /// Same selection as LoadPages, but it never moves the chosen page, whatever SyncPagePositions
    /// says.
    /// </summary>
    public void LoadPagesEditor()
    {
        for(int i = 0; i < topDownOrderList.Count; i++)
        {
            topDownOrderList[i].connectGameObject.SetActive(false);
        }
        for (int i = 0; i < topDownOrderList.Count; i++)
        {
            if (topDownOrderList[i].MatchBooleans(this))
            {
                topDownOrderList[i].connectGameObject.SetActive(true);
                break;
            }
        }
    }

    public void AllBooleanOn()
    {
        AllOn();
        LoadPages();
    }

    public void AllBooleanOff()
    {
        AllOff();
        LoadPages();
    }

    /// <summary>
    /// Clears all four flags, then sets the one named by val, compared case-insensitively, so "A"
    /// and "a" both pick boolean_A. Any other value leaves all four flags off. val must not be
    /// null, because ToLower is called on it. Each switch call registers separately, so the book is
    /// registered four or five times before LoadPages runs.
    /// </summary>
    public void TurnOnOnly(string val)
    {
        SwitchOffA();
        SwitchOffB();
        SwitchOffC();
        SwitchOffD();
        if(val.ToLower().Equals("a"))
        {
            SwitchOnA();
        }
        else if(val.ToLower().Equals("b"))
        {
            SwitchOnB();
        }
        else if(val.ToLower().Equals("c"))
        {
            SwitchOnC();
        }
        else if(val.ToLower().Equals("d"))
        {
            SwitchOnD();
        }
        LoadPages();
    }

    /// <summary>
    /// Clears only the named flag and leaves the other three. An unknown name changes nothing but
    /// still reloads the page.
    /// </summary>
    public void TurnOff(string val)
    {
        if (val.ToLower().Equals("a"))
        {
            SwitchOffA();
        }
        else if (val.ToLower().Equals("b"))
        {
            SwitchOffB();
        }
        else if (val.ToLower().Equals("c"))
        {
            SwitchOffC();
        }
        else if (val.ToLower().Equals("d"))
        {
            SwitchOffD();
        }
        LoadPages();
    }

    public void TurnOn(string val)
    {
        if (val.ToLower().Equals("a"))
        {
            SwitchOnA();
        }
        else if (val.ToLower().Equals("b"))
        {
            SwitchOnB();
        }
        else if (val.ToLower().Equals("c"))
        {
            SwitchOnC();
        }
        else if (val.ToLower().Equals("d"))
        {
            SwitchOnD();
        }
        LoadPages();
    }

    public void IncrementInteger_1()
    {
        integer_1 = integer_1 + 1;
        RegisterBook();
    }

    public void ChangeInteger_1(int value)
    {
        integer_1 = value;
        RegisterBook();
    }

    public void AdditiveInteger_1(int value)
    {
        integer_1 += value;
        RegisterBook();
    }

    /// <summary>
    /// Adds, then clamps to the range 0 to maxValue. With integer_1 = 8, value 5 and maxValue 10,
    /// the sum 13 becomes 10; with value -20 the sum -12 becomes 0.
    /// </summary>
    public void AdditiveInteger_1Max(int value, int maxValue)
    {
        integer_1 += value;
        integer_1 = Mathf.Clamp(integer_1, 0, maxValue);
        RegisterBook();
    }

    public void ChangeInteger_2(int value)
    {
        integer_2 = value;
        RegisterBook();
    }

    public void AdditiveInteger_2(int value)
    {
        integer_2 += value;
        RegisterBook();
    }

    public void AdditiveInteger_2Max(int value, int maxValue)
    {
        integer_2 += value;
        integer_2 = Mathf.Clamp(integer_2, 0, maxValue);
        RegisterBook();
    }

    /// <summary>
    /// With additive true the value is appended, so "ab" plus "c" gives "abc"; otherwise the value
    /// replaces string_1.
    /// </summary>
    public void ChangeString_1(string value, bool additive = false)
    {
        if(additive)
        {
            string_1 += value;
        }
        else
        {
            string_1 = value;
        }
        RegisterBook();
    }
    public void RegisterBook()
    {
        if(!skipRegister)
        CoreM.saveSystem.RegisterLocalBook(this);
    }

    /// <summary>
    /// Reads saved values keyed by this GameObject's name; if none exist yet, it registers the
    /// current inspector values instead. If the save system is absent, the fields keep their
    /// inspector values and nothing is registered.
    /// </summary>
    void Awake()
    {
        if(CoreM.saveSystem == null)
        {
            return;
        }
        if (!skipRegister)
        {
            BookBox bookBox;
            if (CoreM.saveSystem.runtimeData.bookContainer.GetBookBox(gameObject.name, out bookBox))
            {
                boolean_A = bookBox.boolean_A;
                boolean_B = bookBox.boolean_B;
                boolean_C = bookBox.boolean_C;
                boolean_D = bookBox.boolean_D;
                integer_1 = bookBox.integer_1;
                integer_2 = bookBox.integer_2;
                string_1 = bookBox.string_1;
                string_2 = bookBox.string_2;
            }
            else
            {
                RegisterBook();
            }
        }
    }

    /// <summary>
    /// Runs after Awake, so the page chosen here uses any restored flags.
    /// </summary>
    void Start()
    {
        LoadPages();
    }
}
