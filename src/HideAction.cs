/*
 * Hide choice with UnHide = 0 and Hide = 0xFF.
 */
namespace Intel.PVT.Common
{
    public enum HideAction { UnHide, Hide = 0xFF }
}
