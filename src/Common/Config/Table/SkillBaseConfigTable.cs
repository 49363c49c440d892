#pragma warning disable

using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace Common.Config.Table
{
  /// <summary>
  /// A Thrift struct holding skill configs keyed by int. Field 1 is the only field it reads or
  /// writes.
  /// </summary>
  [Serializable]
  public class SkillBaseConfigTable : TBase, TAbstractBase
  {
    private Dictionary<int, SkillBaseConfig> _skillBaseConfigMap;
    public SkillBaseConfigTable.Isset __isset;

    public Dictionary<int, SkillBaseConfig> SkillBaseConfigMap
    {
      get
      {
        return this._skillBaseConfigMap;
      }
      set
      {
        // Setting the property marks the field present. Write skips the map unless this flag is
        // set.
        this.__isset.skillBaseConfigMap = true;
        this._skillBaseConfigMap = value;
      }
    }

    public void Read(TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField tfield = iprot.ReadFieldBegin();
        if (tfield.Type == TType.Stop)
        {
          break;
        }
        switch (tfield.ID)
        {
          case 1:
            if (tfield.Type == TType.Map)
            {
              // A fresh map replaces any earlier one, so a repeated field 1 keeps only its last
              // contents.
              this.SkillBaseConfigMap = new Dictionary<int, SkillBaseConfig>();
              TMap tmap = iprot.ReadMapBegin();
              for (int index = 0; index < tmap.Count; ++index)
              {
                int key = iprot.ReadI32();

                SkillBaseConfig skillBaseConfig = new SkillBaseConfig();
                skillBaseConfig.Read(iprot);
                // Assigning through the indexer makes a duplicate key overwrite the earlier entry
                // instead of throwing.
                this.SkillBaseConfigMap[key] = skillBaseConfig;
              }
              iprot.ReadMapEnd();
              break;
            }
            // Field 1 with a non-map type is skipped, the same way unknown IDs are.
            TProtocolUtil.Skip(iprot, tfield.Type);
            break;
          default:
            TProtocolUtil.Skip(iprot, tfield.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct structure = new TStruct("SkillBaseConfigTable");
      oprot.WriteStructBegin(structure);
      TField field = new TField();
      // A null map or an unset flag writes only the stop marker.
      if (this.SkillBaseConfigMap != null && this.__isset.skillBaseConfigMap)
      {
        field.Name = "skillBaseConfigMap";
        field.Type = TType.Map;
        field.ID = (short) 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, this.SkillBaseConfigMap.Count));
        foreach (int index in this.SkillBaseConfigMap.Keys)
        {
          oprot.WriteI32(index);
          this.SkillBaseConfigMap[index].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder("SkillBaseConfigTable(");
      stringBuilder.Append("SkillBaseConfigMap: ");
      // This appends the dictionary's type name, not its entries.
      stringBuilder.Append((object) this.SkillBaseConfigMap);
      stringBuilder.Append(")");
      return stringBuilder.ToString();
    }

    [Serializable]
    public struct Isset
    {
      public bool skillBaseConfigMap;
    }
  }
}
