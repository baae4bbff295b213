/*
 * Two-value switch telling an operation whether to add or remove.
 */
using UnityEngine;

public enum ModifyMode { Add, Remove }
