/*
 * Declares the one call each option panel gives to report its setting as text.
 */
namespace FileTransfer.Controls
{
    internal interface IOptionsControl
    {
        string GetValue();
    }
}
