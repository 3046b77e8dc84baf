using System;
using System.IO;
using Brametia.Files;
using Bus.Card;
using Bus.Entity;
using Bus.Public;
using Xunit;
using static CCMS.Tests.DatabaseFixture;

namespace CCMS.Tests
{
	/// <summary>
	/// The card classes as the sale controllers call them: CardFactory.Create(MK_SysId), then
	/// WriteCardData / ReadCardData. The card on the reader is the file CCMS_CARD names.
	/// </summary>
	[Collection("Database")]
	public class CardTests : IDisposable
	{
		readonly string m_sCard = Path.Combine(Path.GetTempPath(), "ccms_card_" + Guid.NewGuid().ToString("N") + ".bin");

		public CardTests()
		{
			Environment.SetEnvironmentVariable("CCMS_CARD", m_sCard);
			File.WriteAllBytes(m_sCard, new byte[0]);	// a blank card lies on the reader
		}

		public void Dispose()
		{
			File.Delete(m_sCard);
		}

		// A user card as a meter's GetCardEntity builds it for a sale.
		static CardEntity UserCard(int iMeterNo, double dMoney)
		{
			CardEntity clsCard = new CardEntity();
			clsCard.m_iCardKind = 1;
			clsCard.m_iMeterNo = iMeterNo;
			clsCard.m_iOperateBlock = 1;
			clsCard.m_clsSystemPara.m_iSysPsw = 12345678;
			clsCard.m_clsSystemPara.m_iSysCode = 1234;
			clsCard.m_clsSystemPara.m_iMeterNum = 1;
			clsCard.m_clsSystemPara.m_dEleLevel = 1000;
			clsCard.m_clsMeterPara1.m_clsWritePara.m_dMoney = dMoney;
			clsCard.m_clsMeterPara1.m_clsWritePara.m_dAmount = dMoney;
			clsCard.m_clsMeterPara1.m_clsWritePara.m_iSavingNo = 3;
			clsCard.m_clsPricePara.m_dPrice1 = 2.35;
			return clsCard;
		}

		static CardEntity WriteAndRead(int iSysId, CardEntity clsWritten)
		{
			Assert.True(CardFactory.Create(iSysId).WriteCardData(clsWritten));
			CardEntity clsRead = new CardEntity();
			Assert.True(CardFactory.Create(iSysId).ReadCardData(ref clsRead));
			Assert.Equal(1, clsRead.m_iCardKind);
			Assert.Equal(clsWritten.m_iMeterNo, clsRead.m_iMeterNo);
			return clsRead;
		}

		[Fact]
		public void Card13TakesTheReaderChosenInDeviceSettings()
		{
			object[] aReader = SaveReader();
			try
			{
				RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "6");	// Boka reader
				Assert.IsType<BkCard13>(CardFactory.Create(13));
				CardEntity clsRead = WriteAndRead(13, UserCard(1234567, 20.5));
				Assert.Equal(20.5, clsRead.m_clsMeterPara1.m_clsWritePara.m_dMoney);

				RegEdit.WirteLocalMachine(FileOper.RegKeyName, "ReaderKind", "0");	// T5557 reader
				Assert.IsType<T5557Card13>(CardFactory.Create(13));
			}
			finally
			{
				RestoreReader(aReader);
			}
		}

		[Fact]
		public void EightDigitMeterNumberReadsBack()
		{
			// The meter number's digits go to the card as hex with one or two flag bits set on top.
			foreach (int iSysId in new[] { 1, 4, 5, 6, 9, 13, 29, 30, 31, 33, 43 })
				WriteAndRead(iSysId, UserCard(12345678, 20));
		}

		[Fact]
		public void Card21SettingCardKeepsStoredAmount()
		{
			CardEntity clsCard = UserCard(1234, 0);
			clsCard.m_iCardKind = 2;
			clsCard.m_clsSystemPara.m_iMeterKind = 0;
			clsCard.m_clsSystemPara.m_dStoredAmount = 300;
			Assert.True(CardFactory.Create(21).WriteCardData(clsCard));
			CardEntity clsRead = new CardEntity();
			Assert.True(CardFactory.Create(21).ReadCardData(ref clsRead));
			Assert.Equal(300, clsRead.m_clsSystemPara.m_dStoredAmount);
		}

		[Fact]
		public void Card22UserCardGivesTheMetersReturnFlag()
		{
			Assert.True(CardFactory.Create(22).WriteCardData(UserCard(1234, 20)));
			byte[] aCard = File.ReadAllBytes(m_sCard);
			aCard[172] = 1;		// srtReturnValue.iFlag, set by the meter; the arrears flag (112) stays 0
			File.WriteAllBytes(m_sCard, aCard);
			CardEntity clsRead = new CardEntity();
			Assert.True(CardFactory.Create(22).ReadCardData(ref clsRead));
			Assert.Equal(1, clsRead.m_clsMeterPara1.m_iReturnFlag);
		}
	}
}
