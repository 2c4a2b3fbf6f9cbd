using UnityEngine;

// ReSharper disable once CheckNamespace
public class ReadOnlyAttribute : PropertyAttribute
{
}
