using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace VelleRix.CD.DataSharing
{
    /// <summary>
    /// Lets a BinaryFormatter read only the types that a shared record is meant to hold: the
    /// given types and arrays of them, by type name and assembly name. Any other type that the
    /// stream names is refused.
    /// </summary>
    internal class ShareDataBinder : SerializationBinder
    {
        private Type[] types;

        public ShareDataBinder(params Type[] types)
        {
            this.types = types;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            string name = new AssemblyName(assemblyName).Name;
            foreach (Type type in types)
            {
                if (type.Assembly.GetName().Name != name)
                    continue;
                if (type.FullName == typeName)
                    return type;
                if (type.FullName + "[]" == typeName)
                    return type.MakeArrayType();
            }
            throw new SerializationException("共享数据中含有不应有的类型：" + typeName + ", " + assemblyName);
        }
    }
}
