namespace UI
{
}

namespace Engine.Utility
{
}
