/*
 * Empty marker attribute, usable once per class, struct or interface, and not inherited by
 * subclasses.
 */
using System;

namespace Dapper
{
    [AssemblyNeutral]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class AssemblyNeutralAttribute : Attribute
    {
    }
}
