/*
 * Defines the settings choices for board size, board look and who moves the knight. Each
 * EnumMember value sets the text written when serialized: the default member (EightByEight,
 * Default) is written as "0", even though it is declared last.
 */
using System.Runtime.Serialization;

namespace Knight_Moves
{
    #region Enums for User Settings
    [DataContract]
    public enum EnumBoardSize
    {
        [EnumMember(Value = "1")]
        FiveByFive,
        [EnumMember(Value = "2")]
        SixBySix,
        [EnumMember(Value = "3")]
        SevenBySeven,
        [EnumMember(Value = "0")]
        EightByEight,
    };

    [DataContract]
    public enum EnumTemplate
    {
        [EnumMember(Value = "1")]
        Blue,
        [EnumMember(Value = "2")]
        Brown,
        [EnumMember(Value = "3")]
        Design,
        [EnumMember(Value = "0")]
        Default
    };

    /// <summary>
    /// Unlike the other two enums, these serialized values follow declaration order, and User is
    /// also the zero value a new field gets.
    /// </summary>
    [DataContract]
     public enum EnumPlayerMode
    {
       [EnumMember(Value = "0")]
       User,
       [EnumMember(Value = "1")] 
       Computer
    };

    #endregion
}
