/*
 * Shows the chosen indices of two TextMeshPro dropdowns in a text label each time OnButtonClick
 * runs.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text = null;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder = null; //value > -1  
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder = null; //value > 0
    public void OnButtonClick()
    {
        // Only the placeholder dropdown's value is checked: above -1, both indices are printed;
        // otherwise the error message is shown.
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value
            : "Error: Please make a selection";
    }
}
