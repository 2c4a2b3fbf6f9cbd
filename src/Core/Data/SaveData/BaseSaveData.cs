/*
 * Base for save data, with empty overridable Update and Apply hooks.
 */
namespace Assets.Source.Core.Data.SaveData
{
    public abstract class BaseSaveData
    {
        public virtual void Update()
        {

        }

        public virtual void Apply()
        {

        }
    }
}
