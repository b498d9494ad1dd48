// Plain stand-in for the Mogre binding of the Ogre renderer: keeps the scene in memory and draws nothing.
namespace Mogre
{
}
