/*
 * Names the three setting kinds: check box, text box, combo box.
 */
namespace Obdalix.Models.Enums
{
    #region Enumerators

    public enum SettingTypes
    {
        CheckBox,
        TextBox,
        ComboBox
    }

    #endregion Enumerators
}
