/*
 * File kinds by extension; Other is zero, so an unset FileType reads as Other.
 */
namespace GALREVAN.FileManagementService.Models
{
    public enum FileTypeEnum
    {
        Other,
        Image
    }
}
