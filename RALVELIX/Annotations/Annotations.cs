using System;

namespace RALVELIX.Annotations
{
#pragma warning disable 1591

    [Flags]
    public enum CollectionAccessType
    {
        None = 0b0000,
        Read = 0b0001,
        ModifyExistingContent = 0b0010,
        /// <summary>
        /// UpdatedContent is 0b0110, so it always includes the ModifyExistingContent bit.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 0b0100
    }

    public enum AssertionConditionType
    {
        IS_TRUE = 0,

        IS_FALSE = 1,

        IS_NULL = 2,

        IS_NOT_NULL = 3
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines bits 1, 2 and 4, giving 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        Access = 1,
        Assign = 2,

        InstantiatedWithFixedConstructorSignature = 4,

        InstantiatedNoFixedConstructorSignature = 8
    }

#pragma warning restore 1591
}
