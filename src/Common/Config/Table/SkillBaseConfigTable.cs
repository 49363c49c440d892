/*
 * Holds skill configs keyed by integer id and reads and writes them through a Thrift protocol.
 * ReadAsync walks the fields until a Stop marker. It rebuilds the map from field 1 when that
 * field's wire type is a map, and skips everything else. WriteAsync emits field 1 only when the
 * map is non-null and its isset flag is on, then writes the stop marker. The property setter
 * raises that flag, so any map assigned or decoded through the property is marked for writing.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;

namespace Common.Config.Table
{
  [Serializable]
  public class SkillBaseConfigTable : TBase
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
        // WriteAsync depends on this flag, and only this setter raises it.
        this.__isset.skillBaseConfigMap = true;
        this._skillBaseConfigMap = value;
      }
    }

    public async Task ReadAsync(TProtocol iprot, CancellationToken cancellationToken)
    {
      await iprot.ReadStructBeginAsync(cancellationToken);
      while (true)
      {
        TField tfield = await iprot.ReadFieldBeginAsync(cancellationToken);
        if (tfield.Type == TType.Stop)
        {
          break;
        }
        switch (tfield.ID)
        {
          case 1:
            if (tfield.Type == TType.Map)
            {
              // Assigning through the setter flags the decoded map, even an empty one, so it is
              // written back.
              this.SkillBaseConfigMap = new Dictionary<int, SkillBaseConfig>();
              TMap tmap = await iprot.ReadMapBeginAsync(cancellationToken);
              for (int index = 0; index < tmap.Count; ++index)
              {
                int key = await iprot.ReadI32Async(cancellationToken);

                SkillBaseConfig skillBaseConfig = new SkillBaseConfig();
                await skillBaseConfig.ReadAsync(iprot, cancellationToken);
                // Indexer assignment lets a repeated key keep its last value instead of throwing
                // as Add would.
                this.SkillBaseConfigMap[key] = skillBaseConfig;
              }
              await iprot.ReadMapEndAsync(cancellationToken);
              break;
            }
            // If field 1 arrives with a non-map wire type, it is skipped and any earlier map is
            // left untouched.
            await TProtocolUtil.SkipAsync(iprot, tfield.Type, cancellationToken);
            break;
          default:
            await TProtocolUtil.SkipAsync(iprot, tfield.Type, cancellationToken);
            break;
        }
        await iprot.ReadFieldEndAsync(cancellationToken);
      }
      await iprot.ReadStructEndAsync(cancellationToken);
    }

    public async Task WriteAsync(TProtocol oprot, CancellationToken cancellationToken)
    {
      TStruct structure = new TStruct("SkillBaseConfigTable");
      await oprot.WriteStructBeginAsync(structure, cancellationToken);
      TField field = new TField();
      // A null assigned through the setter still raises the flag, so the null check guards the
      // Count read. Clearing the public flag suppresses the field.
      if (this.SkillBaseConfigMap != null && this.__isset.skillBaseConfigMap)
      {
        field.Name = "skillBaseConfigMap";
        field.Type = TType.Map;
        field.ID = 1;
        await oprot.WriteFieldBeginAsync(field, cancellationToken);
        // The count comes first so a reader knows how many pairs follow: 3 entries means 3 int
        // keys, each followed by a struct.
        await oprot.WriteMapBeginAsync(new TMap(TType.I32, TType.Struct, this.SkillBaseConfigMap.Count), cancellationToken);
        foreach (int index in this.SkillBaseConfigMap.Keys)
        {
          await oprot.WriteI32Async(index, cancellationToken);
          await this.SkillBaseConfigMap[index].WriteAsync(oprot, cancellationToken);
        }
        await oprot.WriteMapEndAsync(cancellationToken);
        await oprot.WriteFieldEndAsync(cancellationToken);
      }
      await oprot.WriteFieldStopAsync(cancellationToken);
      await oprot.WriteStructEndAsync(cancellationToken);
    }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder("SkillBaseConfigTable(");
      stringBuilder.Append("SkillBaseConfigMap: ");
      // This appends the dictionary's own ToString, which gives its type name rather than its
      // entries.
      stringBuilder.Append(this.SkillBaseConfigMap);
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
