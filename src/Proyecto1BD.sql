-- Base de datos del club de natacion: tablas, datos iniciales y procedimientos.
-- sqlcmd -S "(localdb)\MSSQLLocalDB" -i src/Proyecto1BD.sql
CREATE DATABASE Proyecto1BD
GO
USE Proyecto1BD
GO

-- Catalogos, llenados aqui porque la ventana no los agrega
CREATE TABLE Clubes
(
    idClub INT IDENTITY(1,1) PRIMARY KEY,
    nombreClub NVARCHAR(50) NOT NULL
);

CREATE TABLE Membresias
(
    idMembresia INT IDENTITY(1,1) PRIMARY KEY,
    nombreMembresia NVARCHAR(50) NOT NULL
);

CREATE TABLE EstilosNatacion
(
    idEstilo INT IDENTITY(1,1) PRIMARY KEY,
    nombreEstilo NVARCHAR(50) NOT NULL
);

CREATE TABLE Distancias
(
    idDistancia INT IDENTITY(1,1) PRIMARY KEY,
    metros INT NOT NULL
);

CREATE TABLE MetodosPago
(
    idMetodo INT IDENTITY(1,1) PRIMARY KEY,
    nombreMetodo NVARCHAR(50) NOT NULL
);

CREATE TABLE Certificados
(
    idCertificado INT IDENTITY(1,1) PRIMARY KEY,
    nombreCertificado NVARCHAR(50) NOT NULL
);

-- Miembros, familias y direcciones
CREATE TABLE Miembros
(
    idMiembro INT IDENTITY(1,1) PRIMARY KEY,
    nombre NVARCHAR(50) NOT NULL,
    apellido1 NVARCHAR(50) NOT NULL,
    apellido2 NVARCHAR(50) NOT NULL,
    email NVARCHAR(100) NOT NULL,
    telefono NVARCHAR(20) NOT NULL,
    clubRegistrado INT NOT NULL REFERENCES Clubes (idClub),
    membresia INT NOT NULL REFERENCES Membresias (idMembresia),
    diaPago INT NOT NULL
);

CREATE TABLE Familias
(
    idFamilia INT IDENTITY(1,1) PRIMARY KEY,
    nombreFam NVARCHAR(50) NOT NULL,
    jefeDeFamilia INT NULL REFERENCES Miembros (idMiembro)
);

CREATE TABLE MiembroXFamilia
(
    idMiemb INT PRIMARY KEY REFERENCES Miembros (idMiembro),
    idFam INT NOT NULL REFERENCES Familias (idFamilia)
);

-- tipoDireccion: 1 casa, 2 trabajo, 3 otra
CREATE TABLE DireccionesPostales
(
    idMiembroDir INT NOT NULL REFERENCES Miembros (idMiembro),
    tipoDireccion INT NOT NULL,
    direccionExacta NVARCHAR(200) NOT NULL,
    PRIMARY KEY (idMiembroDir, tipoDireccion)
);

-- Entrenadores y sus certificados
CREATE TABLE Entrenadores
(
    idEntrenador INT IDENTITY(1,1) PRIMARY KEY,
    nombre NVARCHAR(50) NOT NULL,
    apellido1 NVARCHAR(50) NOT NULL,
    apellido2 NVARCHAR(50) NOT NULL,
    sexo CHAR(1) NOT NULL,
    fechaNac DATE NOT NULL,
    ClubPerteneciente INT NOT NULL REFERENCES Clubes (idClub)
);

CREATE TABLE CertificadosXEntrenador
(
    idCertificado INT NOT NULL REFERENCES Certificados (idCertificado),
    idEnt INT NOT NULL REFERENCES Entrenadores (idEntrenador) ON DELETE CASCADE,
    PRIMARY KEY (idCertificado, idEnt)
);

-- Sesiones de entrenamiento y asistencia
CREATE TABLE Sesiones
(
    idSesion INT IDENTITY(1,1) PRIMARY KEY,
    horaInicio TIME NOT NULL,
    EstiloSesion INT NOT NULL REFERENCES EstilosNatacion (idEstilo),
    Ayudante INT NOT NULL REFERENCES Entrenadores (idEntrenador),
    fecha DATE NOT NULL
);

CREATE TABLE MiembrosXSesion
(
    idParticipante INT NOT NULL REFERENCES Miembros (idMiembro),
    idSesion INT NOT NULL REFERENCES Sesiones (idSesion) ON DELETE CASCADE,
    Asistio VARCHAR(2) NULL,
    PRIMARY KEY (idParticipante, idSesion)
);

-- Mejores tiempos
CREATE TABLE TiemposRegistrados
(
    idMiembroReg INT NOT NULL REFERENCES Miembros (idMiembro),
    estiloReg INT NOT NULL REFERENCES EstilosNatacion (idEstilo),
    distanciaReg INT NOT NULL REFERENCES Distancias (idDistancia),
    tiempo TIME NOT NULL,
    PRIMARY KEY (idMiembroReg, estiloReg, distanciaReg)
);

-- Campeonatos, competencias y resultados
CREATE TABLE Campeonatos
(
    idCampeonato INT IDENTITY(1,1) PRIMARY KEY,
    fechaInicio DATE NOT NULL,
    fechaFin DATE NOT NULL,
    instalacion NVARCHAR(100) NOT NULL
);

CREATE TABLE Competencias
(
    idComp INT IDENTITY(1,1) PRIMARY KEY,
    fechaComp DATE NOT NULL,
    estiloComp INT NOT NULL REFERENCES EstilosNatacion (idEstilo),
    distanciaComp INT NOT NULL REFERENCES Distancias (idDistancia),
    Campeonato INT NOT NULL REFERENCES Campeonatos (idCampeonato)
);

CREATE TABLE RankingCompetencias
(
    idParticipante INT NOT NULL REFERENCES Miembros (idMiembro),
    idCompetencia INT NOT NULL REFERENCES Competencias (idComp) ON DELETE CASCADE,
    tiempo TIME NOT NULL,
    posicion INT NOT NULL,
    PRIMARY KEY (idParticipante, idCompetencia)
);

-- Pagos
CREATE TABLE Pagos
(
    idPago INT IDENTITY(1,1) PRIMARY KEY,
    miembroPago INT NOT NULL REFERENCES Miembros (idMiembro),
    fechaPago DATE NOT NULL,
    metodoPago INT NOT NULL REFERENCES MetodosPago (idMetodo)
);
GO

-- Datos iniciales de los catalogos
INSERT INTO Clubes (nombreClub) VALUES ('Club Central'), ('Club Norte'), ('Club Sur');
INSERT INTO Membresias (nombreMembresia) VALUES ('Mensual'), ('Trimestral'), ('Anual');
-- Los ids de los estilos van en orden 1, 2, 3...: mejoresT elige el estilo en la posicion id - 1
INSERT INTO EstilosNatacion (nombreEstilo) VALUES ('Libre'), ('Espalda'), ('Pecho'), ('Mariposa');
INSERT INTO Distancias (metros) VALUES (50), (100), (200), (400);
INSERT INTO MetodosPago (nombreMetodo) VALUES ('Efectivo'), ('Tarjeta'), ('Transferencia');
-- Los ids 1, 2 y 3 corresponden a cert1Check, cert2Check y cert3Check
INSERT INTO Certificados (nombreCertificado) VALUES ('Salvavidas'), ('Primeros auxilios'), ('Entrenador nacional');
GO

-- Columnas por posicion, leidas en MiembrosC.selectionChanged:
-- 0 club, 1-3 nombre y apellidos, 4 telefono, 5 email, 6 dia de pago, 7 membresia,
-- 8 casa, 9 trabajo, 10 otra direccion, 11 id
CREATE PROCEDURE getMiembros
AS
BEGIN
    SELECT M.clubRegistrado, M.nombre, M.apellido1, M.apellido2, M.telefono, M.email, M.diaPago, M.membresia,
        C.direccionExacta AS casa, T.direccionExacta AS trabajo, O.direccionExacta AS otra, M.idMiembro
    FROM Miembros M
    LEFT JOIN DireccionesPostales C ON C.idMiembroDir = M.idMiembro AND C.tipoDireccion = 1
    LEFT JOIN DireccionesPostales T ON T.idMiembroDir = M.idMiembro AND T.tipoDireccion = 2
    LEFT JOIN DireccionesPostales O ON O.idMiembroDir = M.idMiembro AND O.tipoDireccion = 3;
END
GO

-- 0 club, 1-3 nombre y apellidos, 4 fecha de nacimiento, 5 sexo,
-- 6-8 nombre del certificado 1, 2 o 3 (NULL si no lo tiene), 9 id
CREATE PROCEDURE getEntrenadores
AS
BEGIN
    SELECT E.ClubPerteneciente, E.nombre, E.apellido1, E.apellido2, E.fechaNac, E.sexo,
        C1.nombreCertificado AS certificado1, C2.nombreCertificado AS certificado2,
        C3.nombreCertificado AS certificado3, E.idEntrenador
    FROM Entrenadores E
    LEFT JOIN CertificadosXEntrenador X1 ON X1.idEnt = E.idEntrenador AND X1.idCertificado = 1
    LEFT JOIN Certificados C1 ON C1.idCertificado = X1.idCertificado
    LEFT JOIN CertificadosXEntrenador X2 ON X2.idEnt = E.idEntrenador AND X2.idCertificado = 2
    LEFT JOIN Certificados C2 ON C2.idCertificado = X2.idCertificado
    LEFT JOIN CertificadosXEntrenador X3 ON X3.idEnt = E.idEntrenador AND X3.idCertificado = 3
    LEFT JOIN Certificados C3 ON C3.idCertificado = X3.idCertificado;
END
GO

-- 0 id, 3 fecha, 4 hora de inicio, 5 estilo, 6 ayudante
CREATE PROCEDURE getSesiones
AS
BEGIN
    SELECT S.idSesion, N.nombreEstilo AS estilo, E.nombre AS nombreAyudante, S.fecha, S.horaInicio,
        S.EstiloSesion, S.Ayudante
    FROM Sesiones S
    JOIN EstilosNatacion N ON N.idEstilo = S.EstiloSesion
    JOIN Entrenadores E ON E.idEntrenador = S.Ayudante;
END
GO

-- 0 sesion, 4 asistencia, 5 miembro
CREATE PROCEDURE getParticipantesXSesion
AS
BEGIN
    SELECT P.idSesion, S.fecha, M.nombre, M.apellido1, P.Asistio, P.idParticipante
    FROM MiembrosXSesion P
    JOIN Sesiones S ON S.idSesion = P.idSesion
    JOIN Miembros M ON M.idMiembro = P.idParticipante;
END
GO

-- 2 tiempo, 4 distancia, 5 miembro, 6 estilo
CREATE PROCEDURE getMejoresTiempos
AS
BEGIN
    SELECT M.nombre, N.nombreEstilo, T.tiempo, D.metros, T.distanciaReg, T.idMiembroReg, T.estiloReg
    FROM TiemposRegistrados T
    JOIN Miembros M ON M.idMiembro = T.idMiembroReg
    JOIN EstilosNatacion N ON N.idEstilo = T.estiloReg
    JOIN Distancias D ON D.idDistancia = T.distanciaReg;
END
GO

CREATE PROCEDURE getCampeonatos
AS
BEGIN
    SELECT idCampeonato, fechaInicio, fechaFin, instalacion
    FROM Campeonatos;
END
GO

-- 0 id, 1 fecha, 3 distancia, 4 campeonato, 5 estilo
CREATE PROCEDURE getCompetencias
AS
BEGIN
    SELECT C.idComp, C.fechaComp, K.instalacion, C.distanciaComp, C.Campeonato, C.estiloComp
    FROM Competencias C
    JOIN Campeonatos K ON K.idCampeonato = C.Campeonato;
END
GO

CREATE PROCEDURE getPagos
AS
BEGIN
    SELECT P.idPago, M.nombre, M.apellido1, P.fechaPago, T.nombreMetodo
    FROM Pagos P
    JOIN Miembros M ON M.idMiembro = P.miembroPago
    JOIN MetodosPago T ON T.idMetodo = P.metodoPago;
END
GO

CREATE PROCEDURE getAllResComp
AS
BEGIN
    SELECT R.idCompetencia, M.nombre, M.apellido1, R.tiempo, R.posicion
    FROM RankingCompetencias R
    JOIN Miembros M ON M.idMiembro = R.idParticipante;
END
GO

CREATE PROCEDURE getresComp
    @comp INT
AS
BEGIN
    SELECT R.idCompetencia, M.nombre, M.apellido1, R.tiempo, R.posicion
    FROM RankingCompetencias R
    JOIN Miembros M ON M.idMiembro = R.idParticipante
    WHERE R.idCompetencia = @comp;
END
GO

-- Los demas miembros de la familia del miembro con exactamente ese nombre
CREATE PROCEDURE getFamiliares
    @nombre NVARCHAR(50),
    @apellido1 NVARCHAR(50),
    @apellido2 NVARCHAR(50)
AS
BEGIN
    SELECT F.nombreFam, M.nombre, M.apellido1, M.apellido2
    FROM Miembros B
    JOIN MiembroXFamilia BX ON BX.idMiemb = B.idMiembro
    JOIN MiembroXFamilia X ON X.idFam = BX.idFam AND X.idMiemb <> B.idMiembro
    JOIN Miembros M ON M.idMiembro = X.idMiemb
    JOIN Familias F ON F.idFamilia = X.idFam
    WHERE B.nombre = @nombre AND B.apellido1 = @apellido1 AND B.apellido2 = @apellido2;
END
GO

-- Los tiempos registrados del miembro con exactamente ese nombre
CREATE PROCEDURE getTiemposMiembro
    @nombre NVARCHAR(50),
    @apellido1 NVARCHAR(50),
    @apellido2 NVARCHAR(50)
AS
BEGIN
    SELECT N.nombreEstilo, D.metros, T.tiempo
    FROM Miembros M
    JOIN TiemposRegistrados T ON T.idMiembroReg = M.idMiembro
    JOIN EstilosNatacion N ON N.idEstilo = T.estiloReg
    JOIN Distancias D ON D.idDistancia = T.distanciaReg
    WHERE M.nombre = @nombre AND M.apellido1 = @apellido1 AND M.apellido2 = @apellido2;
END
GO
