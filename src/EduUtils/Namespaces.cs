// The scripts import these namespaces of the library and use none of their types here.
namespace EduUtils.Loading
{
}

namespace EduUtils.DataManagement
{
}

namespace EduUtils.Extension
{
}
