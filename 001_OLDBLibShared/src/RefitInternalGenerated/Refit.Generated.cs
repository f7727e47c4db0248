/*
 * Declares an internal PreserveAttribute usable on types and members, which the Xamarin linker
 * treats as a request to keep the marked code.
 */
#pragma warning disable
namespace RefitInternalGenerated
{
    using System;
    
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Event | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate)]
    sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
#pragma warning restore
