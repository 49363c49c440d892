#pragma warning disable

using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;

namespace Common.Config.Table
{
  /// <summary>
  /// A Thrift struct for one entry of SkillBaseConfigTable. It declares no fields, so every field
  /// it reads is skipped and it writes only the stop marker.
  /// </summary>
  [Serializable]
  public class SkillBaseConfig : TBase
  {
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
        await TProtocolUtil.SkipAsync(iprot, tfield.Type, cancellationToken);
        await iprot.ReadFieldEndAsync(cancellationToken);
      }
      await iprot.ReadStructEndAsync(cancellationToken);
    }

    public async Task WriteAsync(TProtocol oprot, CancellationToken cancellationToken)
    {
      TStruct structure = new TStruct("SkillBaseConfig");
      await oprot.WriteStructBeginAsync(structure, cancellationToken);
      await oprot.WriteFieldStopAsync(cancellationToken);
      await oprot.WriteStructEndAsync(cancellationToken);
    }

    public override string ToString()
    {
      return new StringBuilder("SkillBaseConfig()").ToString();
    }
  }
}
