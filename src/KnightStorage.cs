/*
 * Holds the game's saved settings and state (board size, look, player mode, save flag, move list
 * and elapsed time) and raises PropertyChanged for each one. Each setter stores the value and
 * notifies only when it differs from the current one, so assigning the same value again is silent.
 * The DataMember names and orders give the serialized layout. Elapsed time is written out as a raw
 * tick count through InnerElapsedTime, and the TimeSpan form is rebuilt from it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Knight_Moves
{
    public class KnightStorage : INotifyPropertyChanged
    {
        #region Property Members

        private EnumBoardSize m_boardSize = EnumBoardSize.EightByEight;
        private EnumTemplate m_Template = EnumTemplate.Default;
        private bool m_SaveGame = false;
        /// <summary>
        /// No initializer, so it starts as EnumPlayerMode.User, the enum's zero value.
        /// </summary>
        private EnumPlayerMode m_playerMode;
        /// <summary>
        /// Starts at zero; it is the backing store read by both ElapsedTime and InnerElapsedTime.
        /// </summary>
        private System.TimeSpan m_TimeSpan = new System.TimeSpan();
        private ObservableCollection<int> m_ChessMoves = new ObservableCollection<int>();
        /// <summary>
        /// Last tick count passed to InnerElapsedTime; its setter compares against this, not
        /// against m_TimeSpan.
        /// </summary>
        private long m_InnerTimeSpanTicks;

        #endregion

        #region Constructor
        public KnightStorage() { }
        #endregion

        #region PropertyChanged Methods and Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event field is tested for null first, because invoking it with no subscribers would
        /// throw NullReferenceException.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Properties

        [DataMember(Name = "SAVEGAME", Order = 0, IsRequired = true)]
        public bool SaveGame
        {
            get { return m_SaveGame; }
            set
            {
                if (m_SaveGame != value)
                {
                    m_SaveGame = value;
                    NotifyPropertyChanged(Constants.SAVEGAME);
                }
            }
        }
       
        [DataMember(Name = "BOARDSIZE", Order = 1, IsRequired = true)]
        public EnumBoardSize BoardSize
        {
            get { return m_boardSize; }
            set
            {
                if (m_boardSize != value)
                {
                    m_boardSize = value;
                    NotifyPropertyChanged(Constants.BOARDSIZE);
                }
            }
        }

        [DataMember(Name = "PLAYERMODE", Order = 2, IsRequired = true)]
        public EnumPlayerMode PlayerMode
        {
            get { return m_playerMode; }
            set
            {
                if (m_playerMode != value)
                {
                    m_playerMode = value;
                    NotifyPropertyChanged(Constants.PLAYERMODE);
                }
            }
        }

        [DataMember(Name = "SELECTEDTEMPLATE", Order = 3, IsRequired = true)]
        public EnumTemplate Template
        {
            get { return m_Template; }
            set
            {
                if (m_Template != value)
                {
                    m_Template = value;
                    NotifyPropertyChanged(Constants.SELECTEDTEMPLATE);
                }
            }
        }

        /// <summary>
        /// The only member not marked IsRequired, so data that lacks a move list can still be read.
        /// </summary>
        [DataMember(Name = "KNIGHTMOVES", Order = 4)]
        public ObservableCollection<int> KnightMoves
        {
            get { return m_ChessMoves; }
            set
            {
                if (m_ChessMoves != value)
                {
                    m_ChessMoves = value;
                    // A null list is stored but raises no notification, so listeners keep the
                    // previous collection until a non-null one is set.
                    if (m_ChessMoves != null)
                        NotifyPropertyChanged(Constants.KNIGHTMOVES);
                }
            }
        }

        /// <summary>
        /// The getter returns the ticks of the current ElapsedTime. The setter turns ticks back
        /// into a TimeSpan through ElapsedTime: for example, 10,000,000 ticks becomes one second.
        /// </summary>
        [DataMember(Name = "INNERELAPSEDTIME", Order = 5, IsRequired = true)]
        public long InnerElapsedTime
        {
            get
            {
                return m_TimeSpan.Ticks;
            }
            set
            {
                if (m_InnerTimeSpanTicks != value)
                {
                    m_InnerTimeSpanTicks = value;
                    ElapsedTime = new System.TimeSpan(m_InnerTimeSpanTicks);
                    NotifyPropertyChanged(Constants.ELAPSEDTIME);
                }
            }
        }

        /// <summary>
        /// Excluded from serialization; its value travels as ticks through InnerElapsedTime.
        /// </summary>
        [IgnoreDataMember]
        public System.TimeSpan ElapsedTime
        {
            get { return m_TimeSpan; }
            set
            {
                if (m_TimeSpan != value)
                {
                    m_TimeSpan = value;
                    NotifyPropertyChanged(Constants.ELAPSEDTIME);
                }
            }
        }
        #endregion

    }
}
