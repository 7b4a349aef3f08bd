// Update.cs and Update.Designer.cs name this namespace in a using line; none of its types is used.
namespace RenraVex.Validation
{
}
