/*
 * Holds a list of InfoEncryptedNode entries with distinct hashes and looks up an entry's pwd by
 * hash. Add and Get each wrap the entry in a new InfoEncryptedNode. The copy constructor fills its
 * list through Get.
 */
using Pelmevel.Base;
using System;
using System.Collections.Generic;

namespace PrineVio.Torsalia
{
    public class ArrayEncryptedNode
    {
        const string ClassName = "ArrayEncryptedNode";

        List<InfoEncryptedNode> list = new List<InfoEncryptedNode>();
        public ArrayEncryptedNode()
        {
        }

        public ArrayEncryptedNode(ArrayEncryptedNode ext)
        {
            for (int i = 0; i < ext.Size(); i++)
            {
                list.Add(ext.Get(i));
            }
        }

        public InfoEncryptedNode Get(int i)
        {
            // An index outside 0 to Size()-1 throws from the list indexer.
            return new InfoEncryptedNode(list[i]);
        }

        public void Add(InfoEncryptedNode info)
        {
            // Linear search for an entry with the same hash. A duplicate is ignored, so the first
            // pwd added for a hash is the one GetPwdString returns.
            Boolean previous = false;
            for(int i=0;i< list.Count; i++)
                if (list[i].hash == info.hash)
                    previous=true;
            if(!previous)
                list.Add(new InfoEncryptedNode(info));
        }


        public int Size()
        {
            return list.Count;
        }

        public InfoRetString GetPwdString(string hash)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].hash == hash){
                    return new InfoRetString(list[i].pwd);
                }
            }

            // On a miss it returns a result carrying the class name, method name, message and
            // false rather than throwing.
            return new InfoRetString(ClassName,"GetPwdString","Unable to find the key",false);
        }
    }
}
