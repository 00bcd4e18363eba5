/*
 * Dialog type deriving from BaseDialog, with no members of its own.
 */
using UnityEngine;

public class SelectLanguageDialog : BaseDialog
{
}
