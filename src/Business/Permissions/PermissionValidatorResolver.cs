namespace GALREVAN.FileManagementService.Business.Permissions
{
    /// <summary>
    /// Resolves the permission validators of the file APIs
    /// </summary>
    public interface IPermissionValidatorResolver
    {
    }

    public class PermissionValidatorResolver : IPermissionValidatorResolver
    {
    }
}
